/*
 * Global names built from the application name. They are used as save names for generation schemes
 * stored globally and per project.
 */
using System;
using SaveData.Helpers;

namespace LYPUtils
{
    /// <summary>
    /// 程序的全局配置
    /// </summary>
    public static class LYPGlodalConfig
    {
        /// <summary>
        /// 程序名称
        /// </summary>
        public static string SPP_AppName
        {
            get { return InitDb.SoftName; }
        }

        /// <summary>
        /// 当前项目（打开的模板目录），启动时设置
        /// </summary>
        public static Func<string> GetProjectPath { get; set; }

        /// <summary>
        /// 全局保存的生成方案的保存名
        /// </summary>
        public static string GlobalSaveKey
        {
            // Worked example: for an application name "X" this gives "X全局保存".
            get { return $"{SPP_AppName}全局保存"; }
        }

        /// <summary>
        /// 当前项目保存的生成方案的保存名
        /// </summary>
        public static string SaveKey
        {
            // Recomputed on every read, so switching the project changes the key. When
            // GetProjectPath is unset, the key ends at the "|".
            get { return $"{SPP_AppName}项目保存|{GetProjectPath?.Invoke()}"; }
        }
    }
}
