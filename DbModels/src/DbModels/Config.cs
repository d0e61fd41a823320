/*
 * Output settings for generation: whether all output goes to one file, the output file suffix and
 * name, and the target language. The class derives from BindBase, and each property carries a
 * Complation description.
 */
using LYPUtils.Common;

namespace DbModels
{
    /// <summary>
    /// 配置类
    /// </summary>
    public class Config : BindBase
    {
        /// <summary>
        /// Defaults to true, so a new Config writes a single file until this is set to false.
        /// </summary>
        private bool _IsSingleFile = true;
        /// <summary>
        /// 单个文件输出，代表不按表输出
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "单个文件输出，代表不按表输出")]
        public bool IsSingleFile
        {
            get { return this._IsSingleFile; }
            set { this._IsSingleFile = value; }
        }

        /// <summary>
        /// Null until set, like OutFileName below.
        /// </summary>
        private string _OutFileSuffix;
        /// <summary>
        /// 输出文件后缀
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "输出文件后缀")]
        public string OutFileSuffix
        {
            get { return this._OutFileSuffix; }
            set { this._OutFileSuffix = value; }
        }

        private string _OutFileName;
        /// <summary>
        /// 输出文件名称，不设置，则默认以数据表名做为文件名
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "输出文件名称，不设置，则默认以数据表名做为文件名")]
        public string OutFileName
        {
            get { return this._OutFileName; }
            set { this._OutFileName = value; }
        }

        /// <summary>
        /// Defaults to the Languages value zero when it is never set.
        /// </summary>
        private Languages _Language;
        [Complation(CompletionFieldTypes.ENUM, Description = "生成后的语言类型")]
        public Languages Language
        {
            get { return this._Language; }
            set { this._Language = value; }
        }
    }
}
