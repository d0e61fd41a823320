/*
 * Appends timestamped lines to one log file per day, in a Log folder under the save path.
 */
using System;
using System.IO;
using SaveData.Helpers;

namespace LYPUtils
{
    /// <summary>
    /// 日志
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// 日志类型
        /// </summary>
        public enum MessageType
        {
            INFO,
            ERROR
        }

        /// <summary>
        /// 日志目录，以目录分隔符结尾
        /// </summary>
        public static string LogPath = InitDb.GetSavePath("Log") + Path.DirectorySeparatorChar;

        /// <summary>
        /// 写入当天的日志文件
        /// </summary>
        public static void WriteLog(string message, MessageType messageType = MessageType.INFO)
        {
            // Runs on every call, so a deleted log folder is created again.
            Directory.CreateDirectory(LogPath);
            // The file name is the date as eight digits plus ".log". Each line reads "HH:mm:ss
            // [ERROR] message", with the level written as the enum name.
            File.AppendAllText(Path.Combine(LogPath, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                $"{DateTime.Now:HH:mm:ss} [{messageType}] {message}{Environment.NewLine}");
        }
    }
}
