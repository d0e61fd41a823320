namespace LYPUtils
{
    /// <summary>
    /// 一条更新日志
    /// </summary>
    public class LogerModel
    {
        public string Ver { get; set; }

        public string LogInfo { get; set; }

        /// <summary>
        /// 日志类型（LogType的名称）
        /// </summary>
        public string LType { get; set; }
    }
}
