using LYPUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace DbModels.NetWorks
{
    /// <summary>
    /// Holds the cookie values sent with requests, seeded once with the machine's MAC address.
    /// </summary>
    public static class HeaderHelper
    {
        private static Dictionary<string, string> dicCookies { get; set; }

        static HeaderHelper()
        {
            dicCookies = new Dictionary<string, string>();
            dicCookies.Add("Cookie", "MacAddress=" + MacAddressUtils.GetMacAddress());
        }

        public static void ProcessResponeHeader(HttpWebResponse httpResp)
        {

        }

        internal static void ProcessRequestHeader(WebHeaderCollection headers)
        {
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

            // Skipped on an empty dictionary, since Substring on "" with length -1 would throw.
            if (tmpCookie.HasValue())
            {
                tmpCookie = tmpCookie.Substring(0, tmpCookie.Length - 1);
            }

            // Strips any literal "Cookie=" prefix that a stored value carries.
            if (tmpCookie.Contains("Cookie="))
            {
                tmpCookie = tmpCookie.Replace("Cookie=", "");
            }

            return tmpCookie;
        }

        internal static void ClearCookie()
        {
        }
    }
}
