/*
 * Keeps one process-wide cookie table, which the static constructor seeds with a MacAddress entry
 * under the key "Cookie". Response headers feed Set-Cookie pairs into it, replacing pairs with the
 * same name. GetCookieStr joins all stored pairs into one request Cookie header, and ClearCookie
 * drops everything the server set while keeping the MAC entry.
 */
using LYPUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace DbModels.NetWorks
{
    public static class HeaderHelper
    {
        /// <summary>
        /// The key is the cookie name and the value is the full "name=value" pair; the seeded
        /// entry's value is "MacAddress=" followed by the MAC address.
        /// </summary>
        private static Dictionary<string, string> dicCookies { get; set; }

        static HeaderHelper()
        {
            dicCookies = new Dictionary<string, string>();
            dicCookies.Add("Cookie", "MacAddress=" + MacAddressUtils.GetMacAddress());
        }

        public static void ProcessResponeHeader(HttpWebResponse httpResp)
        {
            ProcessResponeHeader(httpResp.Headers);
        }

        /// <summary>
        /// 保存应答里Set-Cookie的值（登录的会话），同名的覆盖
        /// </summary>
        public static void ProcessResponeHeader(WebHeaderCollection headers)
        {
            var setCookie = headers[HttpResponseHeader.SetCookie];
            if (!setCookie.HasValue())
            {
                return;
            }
            // Splitting on commas also splits an Expires date. The fragment after that comma has
            // no '=' before its first ';', so the index > 0 check skips it, as it skips a pair
            // with an empty name.
            foreach (var cookie in setCookie.Split(','))
            {
                var pair = cookie.Split(';')[0].Trim();
                var index = pair.IndexOf('=');
                if (index > 0)
                {
                    dicCookies[pair.Substring(0, index)] = pair;
                }
            }
        }

        /// <summary>
        /// 请求带上保存的Cookie
        /// </summary>
        internal static void ProcessRequestHeader(WebHeaderCollection headers)
        {
            headers[HttpRequestHeader.Cookie] = GetCookieStr();
        }

        /// <summary>
        /// 获取经过处理的Cookie信息
        /// </summary>
        public static string GetCookieStr()
        {
            var tmpCookie = "";
            foreach (var key in dicCookies.Keys)
            {
                var value = dicCookies[key];
                tmpCookie += value + ";";
            }

            if (tmpCookie.HasValue())
            {
                // Drops the trailing separator: the pairs "MacAddress=AA" and "SID=x" give
                // "MacAddress=AA;SID=x".
                tmpCookie = tmpCookie.Substring(0, tmpCookie.Length - 1);
            }

            if (tmpCookie.Contains("Cookie="))
            {
                tmpCookie = tmpCookie.Replace("Cookie=", "");
            }

            return tmpCookie;
        }

        /// <summary>
        /// 清除服务给的Cookie（退出登录），只留下MAC地址
        /// </summary>
        internal static void ClearCookie()
        {
            // ToList takes a snapshot of the keys first, because removing entries while
            // enumerating the live Keys collection would throw.
            foreach (var key in dicCookies.Keys.Where(x => x != "Cookie").ToList())
            {
                dicCookies.Remove(key);
            }
        }
    }
}
