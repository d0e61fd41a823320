/*
 * Keeps one process-wide CodeEditorSave that holds editor settings such as the last font size. The
 * static constructor loads it once from the app config value stored under SaveCodeEditor by
 * deserializing that JSON text, and falls back to a fresh default instance when nothing is stored.
 */
using SOLVARIAUtils;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// 代码编辑保存在本地公去
    /// </summary>
    public static class CodeEditorHelper
    {
        /// <summary>
        /// 保存本地配置文件字段key
        /// </summary>
        public static string SaveCodeEditor = "SaveCodeEditor";
        static CodeEditorSave _CodeEditorSave;

        /// <summary>
        /// 初始化方法
        /// </summary>
        static CodeEditorHelper()
        {
            var value = AppConfigUtils.GetAppConfigValue(SaveCodeEditor, "");
            // A missing, empty or whitespace-only config value yields a new default instance, so
            // CodeEditorSave is not null after this branch.
            if (string.IsNullOrWhiteSpace(value))
            {
                CodeEditorSave = new CodeEditorSave();
            }
            else
            {
                // Any exception thrown here escapes the static constructor and appears as a
                // TypeInitializationException on first use of the class.
                CodeEditorSave = JsonUtils.JsonDeSerize<CodeEditorSave>(value);
            }
        }
        /// <summary>
        /// 代码编辑保存在本地公去
        /// </summary>
        public static CodeEditorSave CodeEditorSave
        {
            get
            {
                return _CodeEditorSave;
            }
            set
            {
                _CodeEditorSave = value;
            }
        }
    }

    /// <summary>
    /// 代码编辑器配置字段
    /// </summary>
    public class CodeEditorSave : LYPUtils.Common.BindBase
    {
        /// <summary>
        /// 编辑器上一次字体大小
        /// </summary>
        private float _FontSize;

        /// <summary>
        /// 代码编辑器配置字段
        /// </summary>
        public CodeEditorSave()
        {
        }
        /// <summary>
        /// 编辑器上一次字体大小
        /// </summary>
        public float FontSize
        {
            get
            {
                return _FontSize;
            }
            set
            {
                _FontSize = value;
            }
        }
    }
}
