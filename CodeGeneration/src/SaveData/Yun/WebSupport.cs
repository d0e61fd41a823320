/*
 * Builds service URLs and downloads cloud files. It takes a folder guid from an api/Resource URL,
 * then passes the result to a callback or reports the failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DbModels.NetWorks;
using GalveLor.RetModels;

namespace SaveData.Yun
{
    /// <summary>
    /// 云目录的资源地址和下载，经YunSyncClient访问服务
    /// </summary>
    public class WebSupport
    {
        /// <summary>
        /// 资源地址：服务地址加资源名
        /// </summary>
        public string GetUrl(string resource)
        {
            return Configs.CallWcfMainUrl + resource;
        }

        /// <summary>
        /// 下载资源：api/Resource为全部云文件，api/Resource/Guid为该云目录下的文件；
        /// 完成后callback得到相对该目录的路径（以$分隔）和内容。返回服务的结果
        /// </summary>
        public RetCode GetDownload(string url, Action<Dictionary<string, byte[]>> callback)
        {
            var index = url.IndexOf("api/Resource", StringComparison.Ordinal);
            // The text after api/Resource, with slashes trimmed, is the guid. For example,
            // ".../api/Resource/abc/" gives "abc", and a URL without the marker gives an empty
            // guid.
            var guid = index < 0 ? "" : url.Substring(index + "api/Resource".Length).Trim('/');
            // An empty guid falls back to the root folder guid.
            var ret = SaveYunHandleUtils.Download(string.IsNullOrEmpty(guid) ? SaveYunHandleUtils.RootGuid : guid);
            if (ret.IsSuccess())
            {
                // The callback runs only on success, and a null callback is skipped; the service
                // result is returned either way.
                callback?.Invoke((Dictionary<string, byte[]>)ret.Data);
            }
            else
            {
                Report(ret);
            }
            return ret;
        }

        /// <summary>
        /// 下载失败时提示：31、32交给NetWorkHelper
        /// </summary>
        static void Report(RetCode ret)
        {
            // Codes 31 and 32 go to NetWorkHelper; any other failure shows a dialog with the
            // service message.
            if (ret.ResultCode == 31 || ret.ResultCode == 32)
                NetWorkHelper.ProcessRetcode(ret);
            else
                LYPUtils.Messages.MessageUtils.ShowDialog("下载失败:" + ret.Message);
        }
    }
}
