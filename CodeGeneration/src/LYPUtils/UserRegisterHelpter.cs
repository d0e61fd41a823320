/*
 * Reads the remembered login settings, logs in through UserClient and registers by email. A
 * successful login saves the login name and auto-login flag to the user settings, then makes the
 * returned user the current VipHelper.User. A failed login changes neither.
 */
using System.Collections;
using DbModels;
using DbModels.NetWorks;
using GalveLor;
using GalveLor.RetModels;
using LYPrism;

namespace LYPUtils
{
    /// <summary>
    /// 登录和注册：经UserClient调用服务，登录的用户即当前用户（VipHelper.User），登录名保存在用户设置中
    /// </summary>
    public class UserRegisterHelpter
    {
        /// <summary>
        /// 是否记住了登录（下次启动时登录）
        /// </summary>
        public bool GetRemLoginState()
        {
            return UserSetting.Instance.IsAutoLogin;
        }

        /// <summary>
        /// 记住的登录名或邮箱
        /// </summary>
        public string GetLoginEmailName()
        {
            return UserSetting.Instance.LoginName;
        }

        /// <summary>
        /// 登录：成功时登录的用户成为当前用户，登录名和isAutoLogin保存到用户设置
        /// </summary>
        public RetCode Login(string loginNameOrEmail, string pwd, string xym = "", bool isAutoLogin = false)
        {
            // A null code is sent as an empty string.
            var ret = UserClient.Login(loginNameOrEmail, pwd, xym ?? "");
            if (ret.IsSuccess())
            {
                UserSetting.Instance.LoginName = loginNameOrEmail;
                UserSetting.Instance.IsAutoLogin = isAutoLogin;
                // Settings are saved before the current user is set, so they stay stored even if
                // the cast below throws.
                UserSetting.Instance.Save();
                // On success ret.Data must be a UserModel, or this cast throws.
                VipHelper.User = (UserModel)ret.Data;
            }
            return ret;
        }

        /// <summary>
        /// 以邮箱注册：emailPwd不发送
        /// </summary>
        public RetCode RegistorEmail(string email, string name, string pwd, string emailPwd, string codeXyz)
        {
            // The form carries only email, name, password and code; emailPwd is not sent.
            var form = new Hashtable { ["Email"] = email, ["Name"] = name, ["Pwd"] = pwd, ["Xym"] = codeXyz };
            return UserClient.Registor(StaticURI.UriRegistor, form);
        }
    }
}
