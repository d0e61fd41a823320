/*
 * Holds the fixed web addresses the client talks to: Uri fields built once by appending API paths
 * to Domain, plus help and login pages kept as plain strings.
 */
using System;

namespace DbModels
{
    public class StaticURI
    {
        public const string DomainRestCodeGenerator = "https://www.brinolia.cn/RestCodeGenerator/";
        public const string Domain = "https://www.brinolia.cn/";
        public const string DomainWebCodeGenerator = "https://www.brinolia.cn/CodeGenerator/";

        public static Uri UriValidImg = new Uri(Domain + "api/v1/user/valid-img");

        public static Uri UriRegistor = new Uri(Domain + "api/v1/user/register");

        public static Uri FindPwd = new Uri(Domain + "api/v1/user/forget");
        public static Uri ModifyLoginName = new Uri(Domain + "api/v1/user/ModifyLoginName");
        public static Uri Exit = new Uri(Domain + "api/v1/user/login/exit");
        /// <summary>
        /// Stored as plain strings, not Uri objects, unlike the fields above.
        /// </summary>
        public static string Helper = "https://static.help-docs.example/Help/index.html";
        public static string Login = "https://app2.brinolia.cn/User/ati/login/AuthorityC";
    }
}
