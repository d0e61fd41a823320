/*
 * Kinds of parameter input; each parameter class passes one to ValueBase.
 */
namespace DbModels {
	public enum ParamType {
		Bool,
		Select,
		MSelect,
		String,
		Dir,
		File,
		SaveFile,
		Int,
		Double
	}
}
