/*
 * Gives the address of the update ini file in the service directory.
 */
namespace Service.Azure.CommonService
{
    /// <summary>
    /// 更新服务的地址
    /// </summary>
    public static class CommonStaticLib
    {
        /// <summary>
        /// 版本信息文件（ini），在服务目录下（本机）
        /// </summary>
        public static string IniURL
        {
            // GetFullPath resolves the combined path against the current directory before it is
            // turned into an absolute URI.
            get { return new System.Uri(System.IO.Path.GetFullPath(DbModels.NetWorks.Configs.CallWcfMainUrl + "Api/update.ini")).AbsoluteUri; }
        }
    }
}
