using System.Windows;

namespace DbModels {
	public class DoubleParam : ValueBase<double> {
	}
	/// <summary>
	/// Filter is kept with the path for the open-file dialog.
	/// </summary>
	public class FileParam : ValueBase<string> {
		public string Filter { get; set; }
	}
	public class SaveFileParam : ValueBase<string> {
		public string Filter { get; set; }
	}
	public class DirParam : ValueBase<string> {
	}
	public class IntParam : ValueBase<int> {
	}
	public class SelectParam : SelectParamBase {
	}
	public class MSelectParam : SelectParamBase {
	}
	public class StringParam : ValueBase<string> {
	}
	/// <summary>
	/// Selects holds the offered choices, shared by single and multiple select parameters.
	/// </summary>
	public abstract class SelectParamBase : ValueBase<string> {
		public string[] Selects { get; set; }
	}
	public class BoolParam : ValueBase<bool> {
	}
}
