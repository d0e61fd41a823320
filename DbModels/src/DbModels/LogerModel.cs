using System;

namespace DbModels
{
    /// <summary>
    /// 一条日志
    /// </summary>
    public class LogerModel
    {
        public LogerModel()
        {
        }

        public LogerModel(string logInfo)
        {
            LogInfo = logInfo;
        }

        /// <summary>
        /// 版本
        /// </summary>
        public string Ver { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string LogInfo { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string LType { get; set; }
    }
}
