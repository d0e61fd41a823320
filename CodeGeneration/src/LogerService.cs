using System;
using System.Collections.Generic;
using DbModels;
using LYPUtils;

namespace CodeGeneration
{
    /// <summary>
    /// 日志服务：日志写到程序的日志文件
    /// </summary>
    public class LogerService
    {
        static readonly LogerService _Instance = new LogerService();

        /// <summary>
        /// 日志服务，回调在取得服务时执行
        /// </summary>
        public static LogerService GetSingleTon(Action<object> callback)
        {
            callback?.Invoke(_Instance);
            return _Instance;
        }

        /// <summary>
        /// 保存日志
        /// </summary>
        public void SaveLogers(List<LogerModel> logers)
        {
            foreach (var item in logers)
            {
                LogHelper.WriteLog($"[{item.LType}] {item.Ver} {item.LogInfo}");
            }
        }
    }
}
