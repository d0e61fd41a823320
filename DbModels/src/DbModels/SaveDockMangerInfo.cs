/*
 * Data record for one process's saved docking layout: the process name given at construction, the
 * program version at save time, the layout text, and a file path and content id. It holds data
 * only and has no behavior of its own.
 */
namespace DbModels
{
    /// <summary>
    /// 保存DockManger的信息，用于显示或隐藏某一个View
    /// </summary>
    public class SaveDockMangerInfo
    {
        /// <summary>
        /// ProcessName is set here but keeps a public setter, so it can be changed later; the other
        /// properties start null.
        /// </summary>
        public SaveDockMangerInfo(string processName)
        {
            ProcessName = processName;
        }

        /// <summary>
        /// 进程名，每个进程保存一个布局
        /// </summary>
        public string ProcessName { get; set; }

        /// <summary>
        /// 保存布局时的程序版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 布局内容
        /// </summary>
        public string Layout { get; set; }

        private string _FilePath;
        /// <summary>
        /// VM代表文件路径，ContentId代表互斥名字
        /// </summary>
        public string FilePath
        {
            get { return this._FilePath; }
            set { this._FilePath = value; }
        }

        private string _ContentId;
        /// <summary>
        /// 互斥名字
        /// </summary>
        public string ContentId
        {
            get { return this._ContentId; }
            set { this._ContentId = value; }
        }
    }
}
