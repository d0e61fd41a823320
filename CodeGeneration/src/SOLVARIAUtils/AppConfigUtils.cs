using System.Configuration;

namespace SOLVARIAUtils
{
    /// <summary>
    /// 程序配置文件的 appSettings
    /// </summary>
    public static class AppConfigUtils
    {
        /// <summary>
        /// 读取配置值，没有时为默认值
        /// </summary>
        public static string GetAppConfigValue(string key, string defaultValue)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }
    }
}
