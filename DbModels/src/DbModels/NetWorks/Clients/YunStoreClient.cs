/*
 * Static calls to the cloud store: paging and searching the list, voting, downloading, reviewing
 * an entry and sending a template request. Each call builds a new API client rooted at the
 * configured main URL plus "Api/". None of them inspect the RetCode; callers read ResultCode and
 * Data themselves.
 */
using DbModels.NetWorks.Models.Yun;
using Newtonsoft.Json;
using GalveLor;
using GalveLor.Entity;
using GalveLor.RetModels;

namespace DbModels.NetWorks.Clients
{
    public class YunStoreClient
    {
        public static GalveLor.RetModels.RetCode GetList(string searchText, int currentPage, int orderby, string language)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.YunGetList(searchText, currentPage, orderby, language);
        }

        public static GalveLor.RetModels.RetCode TouPiao(SharesEntity model, int xi)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.YunTouPiao(model, xi);
        }

        /// <summary>
        /// Returns the service's RetCode without unpacking Data, unlike DownloadClient.GetList,
        /// which unzips it.
        /// </summary>
        public static GalveLor.RetModels.RetCode Download(SharesEntity model)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.YunDownload(model);
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="isValid">是否合法：true为合法，false为敏感</param>
        public static GalveLor.RetModels.RetCode Vertify(SharesEntity model, bool isValid, string sendEmailContent)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.YunVertify(model, isValid, sendEmailContent);
        }

        /// <summary>
        /// 请人制作模板：电话和需要的模板发给服务
        /// </summary>
        public static GalveLor.RetModels.RetCode AskTemplate(string telephone, string description)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.AskTemplate(telephone, description);
        }
    }
}
