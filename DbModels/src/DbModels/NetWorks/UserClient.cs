/*
 * Static calls for the account lifecycle: heartbeat, registration, password or third-party login,
 * password recovery, renaming the login name, logout and fetching login URLs. Each call builds a
 * new API client at the configured main URL plus "Api/". Password and third-party login always
 * identify the program as CodeGenerate. Exit is the only method that changes local state, clearing
 * the stored session cookies after the server call.
 */
using System.Collections;
using GalveLor.Entity;
using GalveLor.RetDataModels;
using GalveLor.RetModels;
namespace DbModels.NetWorks
{
    public class UserClient
    {
        /// <summary>
        /// Heart's result is not returned, so the caller cannot tell whether it succeeded.
        /// </summary>
        public static void Heart()
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            client.Heart();
        }

        public static RetCode Registor(System.Uri uri, Hashtable hashtable)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            // Both paths return the same object, so callers get the service's RetCode as it is.
            RetCode retobj = client.Registor(hashtable, uri);
            if (retobj.ResultCode != RetCode.成功)
            {
                return retobj;
            }

            return retobj;

        }

        /// <summary>
        /// Always identifies the caller as the CodeGenerate program type; xym is the captcha text the
        /// user typed.
        /// </summary>
        public static RetCode Login(string loginNameOrEmail, string pwd,  string xym)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.Login(global::Login.ProgrameTypes.CodeGenerate, loginNameOrEmail, pwd, xym);
        }

        public static RetCode ThridLogin(string guid, Login.ThirdLoginTypes loginTypes)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.ThridLogin(guid, global::Login.ProgrameTypes.CodeGenerate, loginTypes);
        }


        /// <summary>
        /// 找回密码
        /// </summary>
        public static RetCode FindPwd(string loginNameOrEmail, string xym)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.FindPwd(loginNameOrEmail, xym);
        }

        public static RetCode ModifyLoginName(string LoginName)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.ModifyLoginName(LoginName);
        }


        /// <summary>
        /// 退出
        /// </summary>
        public static void Exit()
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            client.Exit();

            // Runs after client.Exit, so if that call throws, the cookies stay. NetWorkHelper's
            // code 31 path relies on this method to drop the session.
            HeaderHelper.ClearCookie();
        }

        /// <summary>
        /// 获取授权登录网站链接
        /// </summary>
        public static RetCode GetLoginWebUrl()
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.GetLoginWebUrl();
        }

        /// <summary>
        /// 获取授权登录链接
        /// 用于窗体的web登录跳转
        /// </summary>
        public static RetCode GetLoginUrl(Login.ProgrameTypes programeType, Login.ThirdLoginTypes thirdLoginType, Login.ClientTypes clientType)
        {
            var client = new GalveLor.YunClient.ApiClient(Configs.CallWcfMainUrl + "Api/");
            return client.GetLoginUrl(programeType, thirdLoginType, clientType);
        }
    }
}
