/*
 * Fetches the captcha image bytes for the given URL through the API client rooted at the
 * configured main URL plus "Api/".
 */
using System;
using GalveLor;
using GalveLor.EntityConverter;
using GalveLor.RetModels;

namespace DbModels.NetWorks
{
    public class ValidClient
    {
        /// <summary>
        /// 获取校验码 图片byte[]
        /// </summary>
        public static byte[] GetValidImg(Uri httpURL)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.GetValidImg(httpURL);
        }
    }
}
