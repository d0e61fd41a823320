/*
 * Forwards messages to LogHelper.WriteLog: exceptions and error text as ERROR, plain text as INFO.
 * The static Logger instance gives access to the instance Error(string) overload.
 */
using System;

namespace LYPUtils
{
    /// <summary>
    /// 日志，写入LogHelper的日志文件
    /// </summary>
    public class LoggerHelper
    {
        /// <summary>
        /// 日志
        /// </summary>
        public static LoggerHelper Logger { get; } = new LoggerHelper();

        public static void Error(Exception ex)
        {
            // ToString includes the exception type, message and stack trace.
            LogHelper.WriteLog(ex.ToString(), LogHelper.MessageType.ERROR);
        }

        public static void Info(string message)
        {
            LogHelper.WriteLog(message, LogHelper.MessageType.INFO);
        }

        public void Error(string message)
        {
            LogHelper.WriteLog(message, LogHelper.MessageType.ERROR);
        }
    }
}
