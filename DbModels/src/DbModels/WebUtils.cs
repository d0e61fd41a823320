/*
 * Adds extension methods on Uri for simple HTTP calls through WebClient. Get returns the response
 * body as text, while GetRetCode and Post parse the body as JSON into RetCode. Post serializes the
 * Hashtable into a JSON object and sends it UTF-8 encoded with an application/json content type. A
 * new WebClient is created and disposed for each call, and WebClient exceptions, such as
 * WebException on an error status, reach the caller.
 */
using System;
using System.Collections;
using System.Net;
using System.Text;

namespace DbModels
{
    using Newtonsoft.Json;
    using GalveLor.RetModels;
    public static class WebUtils
    {
        /// <summary>
        /// Get请求
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static string Get(this Uri uri)
        {
            using (WebClient client = new WebClient())
            {
                return client.DownloadString(uri);
            }
        }

        public static RetCode GetRetCode(this Uri uri)
        {
            return JsonConvert.DeserializeObject<RetCode>(uri.Get());
        }

        /// <summary>
        /// Post请求
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="hashtable"></param>
        /// <returns></returns>
        public static RetCode Post(this Uri uri, Hashtable hashtable)
        {
            string jsonData = JsonConvert.SerializeObject(hashtable);
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var ret = client.UploadString(uri, jsonData);
                return JsonConvert.DeserializeObject<RetCode>(ret);
            }
        }


    }
}
