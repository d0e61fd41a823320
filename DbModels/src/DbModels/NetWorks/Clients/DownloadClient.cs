/*
 * Fetches one cloud item's details by guid through the API client. Only when the call succeeds
 * does it replace the zipped byte payload in Data with the unzipped list of template entities; a
 * failed call comes back with Data untouched.
 */
using DbModels.MainWinCls.Models;
using DbModels.NetWorks.Models.Yun;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO.Compression;
using GalveLor;
using GalveLor.Entity;
using GalveLor.EntityConverter;
using GalveLor.RetModels;

namespace DbModels.NetWorks.Clients
{
    public class DownloadClient
    {
        /// <summary>
        /// Returns the service's error code on failure; on success Data holds the unzipped
        /// entities.
        /// </summary>
        public static GalveLor.RetModels.RetCode GetList(string guid)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl+"Api/");
            {
                var ret = client.YunGetDetail(guid);
                if(ret.ResultCode != RetCode.成功)
                {
                    return ret;
                }

                var zipFileBytes = ret.Data as byte[];

                // The same RetCode object is returned, so callers see the success code with only
                // Data swapped.
                ret.Data = GenericZipHelper.UnZip<List<TempTpl_Info_Entity>>(zipFileBytes);
                return ret;
            }
        }
    }
}
