namespace DbModels
{
    /// <summary>
    /// 保存DockManger的信息，用于显示或隐藏某一个View
    /// </summary>
    public class SaveDockMangerInfo
    {
        /// <summary>
        /// File path used to reopen the view's content.
        /// </summary>
        private string _FilePath;
        /// <summary>
        /// VM代表文件路径，ContentId代表互斥名字
        /// </summary>
        public string FilePath
        {
            get { return this._FilePath; }
            set { this._FilePath = value; }
        }

        /// <summary>
        /// Unique name that identifies a single docked view.
        /// </summary>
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
