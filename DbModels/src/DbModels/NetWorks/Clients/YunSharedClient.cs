/*
 * Thin static wrappers over the API client, which is rooted at the configured main URL plus
 * "Api/". One wrapper uploads shared models with their zip files and version numbers, and the
 * other fetches the upload history. Each call builds a fresh client and passes the service's
 * RetCode straight back.
 */
using DbModels.NetWorks.Clients;
using DbModels.NetWorks.Models.Yun;
using Newtonsoft.Json;
using System.Collections.Generic;
using GalveLor;
using GalveLor.Entity;
using GalveLor.EntityConverter;
using GalveLor.RetModels;

namespace DbModels.NetWorks.Clients
{
    public class YunSharedClient
    {
		public static GalveLor.RetModels.RetCode Upload(
            List<SharedModel> sharedModels,
            List<ZipFile> zipFiles, 
            string ProjectName,
            string Description, 
            bool isUpdateHis, 
            string language,
            int? sharedEntityId, 
            int ver1,
            int ver2,
            int ver3,
            string JianRon)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl+"Api/");
            // Arguments are forwarded in the same order, and the three version integers go through
            // untouched.
            return client.Upload(sharedModels, zipFiles,ProjectName, Description, isUpdateHis, language, sharedEntityId, ver1, ver2, ver3, JianRon);
        }

        public static GalveLor.RetModels.RetCode YunGetHis()
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl+"Api/");
            
            return client.YunGetHis();
        }
    }
}
