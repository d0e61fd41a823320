/*
 * Points the cloud service location at a Yun folder under the local save path, and registers
 * request and response header handlers on the API client the first time Configs is used.
 */
using System.IO;
using SaveData.Helpers;

namespace DbModels.NetWorks
{
    /// <summary>
    /// 云服务的设置
    /// </summary>
    public static class Configs
    {
        /// <summary>
        /// 云服务的地址：本机应用数据目录下的Yun文件夹
        /// </summary>
        public static string CallWcfMainUrl { get; set; } = InitDb.GetSavePath("Yun") + Path.DirectorySeparatorChar;

        /// <summary>
        /// The static constructor runs once, before the first access to CallWcfMainUrl, so the
        /// handlers are registered only after something reads or sets it.
        /// </summary>
        static Configs()
        {
            // 每次调用带上Cookie，并保存服务返回的Cookie（登录的会话）
            GalveLor.YunClient.ApiClient.RequestHeaderHandler = HeaderHelper.ProcessRequestHeader;
            GalveLor.YunClient.ApiClient.ResponseHeaderHandler = HeaderHelper.ProcessResponeHeader;
        }
    }
}
