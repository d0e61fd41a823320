/*
 * Defines typed parameter classes; each passes its fixed ParamType to the ValueBase<T> constructor
 * and gets its value type from T. Select and MSelect share SelectParamBase, which adds the Selects
 * option array.
 */
using System.Windows;

namespace DbModels {
	public class DoubleParam : ValueBase<double> {
		public DoubleParam() : base(ParamType.Double) {
		}
	}
	/// <summary>
	/// Filter is kept with the path for the open-file dialog; it applies only to file choice.
	/// </summary>
	public class FileParam : ValueBase<string> {
		public FileParam() : base(ParamType.File) {
		}
		public string Filter { get; set; }
		/// <summary>
		/// 选择的文件
		/// </summary>
		public string File {
			// Returns the inherited Value, so it changes whenever Value does.
			get { return Value; }
		}
	}
	public class SaveFileParam : ValueBase<string> {
		public SaveFileParam() : base(ParamType.SaveFile) {
		}
		/// <summary>
		/// Save dialogs keep their own filter, separate from FileParam's.
		/// </summary>
		public string Filter { get; set; }
	}
	public class DirParam : ValueBase<string> {
		public DirParam() : base(ParamType.Dir) {
		}
		/// <summary>
		/// 选择的目录
		/// </summary>
		public string Dir {
			get { return Value; }
		}
	}
	public class IntParam : ValueBase<int> {
		public IntParam() : base(ParamType.Int) {
		}
	}
	public class SelectParam : SelectParamBase {
		public SelectParam() : base(ParamType.Select) {
		}
	}
	public class MSelectParam : SelectParamBase {
		public MSelectParam() : base(ParamType.MSelect) {
		}
	}
	public class StringParam : ValueBase<string> {
		public StringParam() : base(ParamType.String) {
		}
	}
	/// <summary>
	/// Both single and multi selection keep their result in one string Value.
	/// </summary>
	public abstract class SelectParamBase : ValueBase<string> {
		public SelectParamBase(ParamType paramType) : base(paramType) {
		}
		public string[] Selects { get; set; }
	}
	public class BoolParam : ValueBase<bool> {
		public BoolParam() : base(ParamType.Bool) {
		}
	}
}
