/*
 * Static wrappers for syncing templates with cloud storage: listing, uploading, deleting, creating
 * and renaming folders, and downloading by content hash. Each call builds a new API client at the
 * configured main URL plus "Api/" and returns its RetCode unchanged.
 */
using DbModels.MainWinCls;
using DbModels.NetWorks.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using GalveLor;
using GalveLor.EntityConverter;
using GalveLor.RetModels;

namespace DbModels.NetWorks
{
    public class YunSyncClient
    {
        public static GalveLor.RetModels.RetCode GetServieTemplateList()
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.GetServieTemplateList();
        }

        /// <summary>
        /// When parentId is left out, 0 is sent.
        /// </summary>
        public static GalveLor.RetModels.RetCode Upload(GalveLor.RetTemplateList retTemplateList,int parentId = 0)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.Upload(retTemplateList,parentId);
        }

        public static GalveLor.RetModels.RetCode Delete(int parentId, bool IsFile)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.Delete(parentId, IsFile);
        }

        public static GalveLor.RetModels.RetCode AddDir(int ParentId, string DirName)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.AddDir(ParentId, DirName);
        }

        public static GalveLor.RetModels.RetCode ReName(int Id, string DirName)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.ReName(Id, DirName);
        }

        /// <summary>
        /// Downloads the cloud files with these MD5s; Data maps each MD5 to the file's bytes.
        /// </summary>
        public static GalveLor.RetModels.RetCode Download(HashSet<string> lisNeedDownloadMd5s)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.Download(lisNeedDownloadMd5s);
        }
    }
}
