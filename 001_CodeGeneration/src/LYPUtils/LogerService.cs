using System;
using System.Collections.Generic;

namespace LYPUtils
{
    /// <summary>
    /// 更新过程的日志，写入日志文件
    /// </summary>
    public class LogerService
    {
        static readonly LogerService instance = new LogerService();

        Action<object> onSaved;

        /// <summary>
        /// 日志服务；onSaved得到保存的日志
        /// </summary>
        public static LogerService GetSingleTon(Action<object> onSaved)
        {
            instance.onSaved = onSaved;
            return instance;
        }

        public void SaveLogers(List<LogerModel> logers)
        {
            foreach (var loger in logers)
            {
                LogHelper.WriteLog($"[{loger.LType}] {loger.Ver} {loger.LogInfo}");
            }
            onSaved?.Invoke(logers);
        }
    }
}
