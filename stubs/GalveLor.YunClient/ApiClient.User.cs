// Stand-in for the maker's online service: accounts, log-in and sessions; not the real service.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using GalveLor.RetDataModels;
using GalveLor.RetModels;
using Login;

namespace GalveLor.YunClient
{
    public partial class ApiClient
    {
        /// <summary>
        /// Keeps the session alive.
        /// </summary>
        public RetCode Heart()
        {
            return Call(account => Ok(null));
        }

        /// <summary>
        /// Registers an account from the form's "Email", "Name" (the login name) and "Pwd". Every account
        /// starts on the free level (Normal); nothing here raises it. The uri is the real service's address
        /// for this call, which the stand-in does not use.
        /// </summary>
        public RetCode Registor(Hashtable hashtable, Uri uri)
        {
            return Call(none =>
            {
                var email = hashtable["Email"] as string;
                var name = hashtable["Name"] as string;
                var pwd = hashtable["Pwd"] as string;
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pwd))
                {
                    return Fail(RetCodes.UserOrEmailNotInput);
                }
                if (FindAccount(email) != null || FindAccount(name) != null)
                {
                    return Fail(RetCodes.EmailHasRegistor);
                }
                var account = new Account
                {
                    Id = accounts.Count == 0 ? 1 : accounts.Max(x => x.Id) + 1,
                    Uid = Guid.NewGuid().ToString("N"),
                    LoginName = name,
                    LoginEmail = email,
                    Salt = Guid.NewGuid().ToString("N"),
                    CreateDate = DateTime.Now,
                    UserType = UserTypes.Normal
                };
                account.Pwd = Hash(account.Salt, pwd);
                accounts.Add(account);
                Write("users.json", accounts);
                return Ok(null, "注册成功");
            }, false);
        }

        /// <summary>
        /// Logs in with the login name or e-mail and the password, and starts a session whose id comes
        /// back as the session cookie; Data is the logged-in user (UserModel). The captcha text (xym) is
        /// not checked: the stand-in's captcha image is blank.
        /// </summary>
        public RetCode Login(ProgrameTypes programeType, string loginNameOrEmail, string pwd, string xym)
        {
            return Call(none =>
            {
                if (string.IsNullOrEmpty(loginNameOrEmail) || string.IsNullOrEmpty(pwd))
                {
                    return Fail(RetCodes.UserOrEmailNotInput);
                }
                var account = FindAccount(loginNameOrEmail);
                if (account == null)
                {
                    return Fail(RetCodes.UserOrEmailError);
                }
                if (account.Pwd != Hash(account.Salt, pwd))
                {
                    return Fail(RetCodes.PwdError);
                }
                var token = Guid.NewGuid().ToString("N");
                sessions[token] = new Session { Uid = account.Uid, Mac = cookies.GetValueOrDefault("MacAddress"), LastTime = DateTime.Now };
                Write("sessions.json", sessions);
                var headers = new WebHeaderCollection();
                headers[HttpResponseHeader.SetCookie] = SessionCookie + "=" + token + "; path=/";
                ResponseHeaderHandler?.Invoke(headers);
                return Ok(ToUserModel(account), "登录成功");
            }, false);
        }

        /// <summary>
        /// Third-party log-in: there is no third-party sign-in here.
        /// </summary>
        public RetCode ThridLogin(string guid, ProgrameTypes programeType, ThirdLoginTypes loginTypes)
        {
            return RetCodes.Error("第三方登录不可用，请用账户和密码登录");
        }

        /// <summary>
        /// The log-in web site's link: there is no such site here.
        /// </summary>
        public RetCode GetLoginWebUrl()
        {
            return RetCodes.Error("网页登录不可用，请用账户和密码登录");
        }

        /// <summary>
        /// The link of a web log-in for a window: there is no such site here.
        /// </summary>
        public RetCode GetLoginUrl(ProgrameTypes programeType, ThirdLoginTypes thirdLoginType, ClientTypes clientType)
        {
            return RetCodes.Error("网页登录不可用，请用账户和密码登录");
        }

        /// <summary>
        /// Resets the account's password to a new one and mails it to the account's address; Data holds
        /// that address (FindPwdData). The captcha text (xym) is not checked.
        /// </summary>
        public RetCode FindPwd(string loginNameOrEmail, string xym)
        {
            return Call(none =>
            {
                if (string.IsNullOrEmpty(loginNameOrEmail))
                {
                    return Fail(RetCodes.UserOrEmailNotInput);
                }
                var account = FindAccount(loginNameOrEmail);
                if (account == null)
                {
                    return Fail(RetCodes.UserOrEmailError);
                }
                var pwd = Guid.NewGuid().ToString("N").Substring(0, 8);
                account.Pwd = Hash(account.Salt, pwd);
                Write("users.json", accounts);
                SendMail(account.LoginEmail, account.LoginName + "，你的密码已经重置，新密码：" + pwd);
                return Ok(new FindPwdData { Email = account.LoginEmail }, "密码已经重置");
            }, false);
        }

        /// <summary>
        /// Changes the session's login name; Data is the number of accounts changed (0 when the name is the
        /// same).
        /// </summary>
        public RetCode ModifyLoginName(string LoginName)
        {
            return Call(account =>
            {
                if (string.IsNullOrEmpty(LoginName))
                {
                    return Fail(RetCodes.UserOrEmailNotInput);
                }
                var other = FindAccount(LoginName);
                if (other != null && other != account)
                {
                    return Fail(RetCodes.EmailHasRegistor);
                }
                if (account.LoginName == LoginName)
                {
                    return Ok(0);
                }
                account.LoginName = LoginName;
                Write("users.json", accounts);
                return Ok(1, "修改成功");
            });
        }

        /// <summary>
        /// Ends the session.
        /// </summary>
        public RetCode Exit()
        {
            return Call(account =>
            {
                sessions.Remove(sessionToken);
                Write("sessions.json", sessions);
                return Ok(null);
            });
        }

        /// <summary>
        /// The captcha image: a blank placeholder PNG.
        /// </summary>
        public byte[] GetValidImg(Uri httpURL)
        {
            using (var stream = typeof(ApiClient).Assembly.GetManifestResourceStream("ValidImg.png"))
            using (var bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }
}
