// Stand-in for the maker's online service and its client (GalveLor.YunClient.ApiClient); not the real service.
// The service's work is done here, in this process, on JSON files in the folder the url names on this machine:
// no call leaves the machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using GalveLor.RetModels;
using Newtonsoft.Json;
using SaveData.Helpers;

namespace GalveLor.YunClient
{
    /// <summary>
    /// The program's door to the online service. Each call works on the service's files under the folder
    /// given as url; the session comes from the request's cookie, as it would over HTTP.
    /// </summary>
    public partial class ApiClient
    {
        /// <summary>
        /// Fills a request's headers (the cookie) before each call.
        /// </summary>
        public static Action<WebHeaderCollection> RequestHeaderHandler { get; set; }

        /// <summary>
        /// Receives the response headers (Set-Cookie) of a call that starts a session.
        /// </summary>
        public static Action<WebHeaderCollection> ResponseHeaderHandler { get; set; }

        /// <summary>
        /// Name of the session cookie.
        /// </summary>
        const string SessionCookie = "YunSession";

        /// <summary>
        /// A session left unused this long has ended.
        /// </summary>
        static readonly TimeSpan SessionTimeOut = TimeSpan.FromHours(2);

        /// <summary>
        /// One call at a time works on the service's files.
        /// </summary>
        static readonly object locker = new object();

        readonly string dir;
        Dictionary<string, string> cookies;
        List<Account> accounts;
        Dictionary<string, Session> sessions;
        string sessionToken;

        public ApiClient(string url)
        {
            dir = Path.GetFullPath(url);
        }

        /// <summary>
        /// The client the update-window services use: the same folder as the program's
        /// Configs.CallWcfMainUrl + "Api/".
        /// </summary>
        internal static ApiClient ForServices()
        {
            return new ApiClient(InitDb.GetSavePath("Yun") + Path.DirectorySeparatorChar + "Api/");
        }

        /// <summary>
        /// A registered account as the service keeps it: Pwd holds a salted hash, never the password.
        /// </summary>
        internal class Account : UserModel
        {
            public int Id { get; set; }
            public string Salt { get; set; }
        }

        /// <summary>
        /// A logged-in session: its account, the device's MAC address and when it was last used.
        /// </summary>
        internal class Session
        {
            public string Uid { get; set; }
            public string Mac { get; set; }
            public DateTime LastTime { get; set; }
        }

        /// <summary>
        /// Runs a call on the service's files. Without a live session a call that needs one answers 31
        /// ("not logged in"); otherwise work gets the session's account (null when there is none).
        /// </summary>
        RetCode Call(Func<Account, RetCode> work, bool needLogin = true)
        {
            lock (locker)
            {
                var account = LoginAccount();
                if (account == null && needLogin)
                {
                    return new RetCode { ResultCode = 31, Message = "登录失效，请重新登录！" };
                }
                return work(account);
            }
        }

        /// <summary>
        /// The account of the request's session, or null when there is none or it has ended; a live
        /// session is kept alive.
        /// </summary>
        Account LoginAccount()
        {
            var headers = new WebHeaderCollection();
            RequestHeaderHandler?.Invoke(headers);
            cookies = new Dictionary<string, string>();
            foreach (var pair in (headers[HttpRequestHeader.Cookie] ?? "").Split(';'))
            {
                var index = pair.IndexOf('=');
                if (index > 0)
                {
                    cookies[pair.Substring(0, index).Trim()] = pair.Substring(index + 1).Trim();
                }
            }
            accounts = Read<List<Account>>("users.json");
            sessions = Read<Dictionary<string, Session>>("sessions.json");
            if (!cookies.TryGetValue(SessionCookie, out sessionToken) || !sessions.TryGetValue(sessionToken, out var session))
            {
                return null;
            }
            if (DateTime.Now - session.LastTime > SessionTimeOut)
            {
                sessions.Remove(sessionToken);
                Write("sessions.json", sessions);
                return null;
            }
            session.LastTime = DateTime.Now;
            Write("sessions.json", sessions);
            return accounts.FirstOrDefault(x => x.Uid == session.Uid);
        }

        /// <summary>
        /// The logged-in user, or null.
        /// </summary>
        internal UserModel LoginUser()
        {
            lock (locker)
            {
                var account = LoginAccount();
                return account == null ? null : ToUserModel(account);
            }
        }

        /// <summary>
        /// The user as the program sees it: no password. Every user's organisation and devices are checked
        /// before an update (IsCheckVertify4Update), on what the account holds; a new account holds none.
        /// </summary>
        static UserModel ToUserModel(Account account)
        {
            return new UserModel
            {
                Uid = account.Uid,
                LoginName = account.LoginName,
                LoginEmail = account.LoginEmail,
                CreateDate = account.CreateDate,
                UserType = account.UserType,
                IsCheckVertify4Update = true,
                CompanyId = account.CompanyId,
                Hardware = account.Hardware,
                StuffId = account.StuffId,
                CmClient = account.CmClient,
                Cmadapter = account.Cmadapter
            };
        }

        /// <summary>
        /// The account with this login name or e-mail.
        /// </summary>
        Account FindAccount(string nameOrEmail)
        {
            return accounts.FirstOrDefault(x => string.Equals(x.LoginName, nameOrEmail, StringComparison.OrdinalIgnoreCase)
                || string.Equals(x.LoginEmail, nameOrEmail, StringComparison.OrdinalIgnoreCase));
        }

        static string Hash(string salt, string pwd)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + pwd)));
        }

        /// <summary>
        /// Sends a mail: it is written to the service's "mails" folder.
        /// </summary>
        void SendMail(string to, string text)
        {
            Keep("mails", "To: " + to, text);
        }

        /// <summary>
        /// Keeps a text (a mail, a request) as a file of its own in a folder of the service, under its head.
        /// </summary>
        void Keep(string folder, string head, string text)
        {
            var path = Path.Combine(dir, folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, head + Environment.NewLine + Environment.NewLine + text);
        }

        static RetCode Ok(object data, string message = "")
        {
            return new RetCode { ResultCode = RetCode.成功, Message = message, Data = data };
        }

        /// <summary>
        /// A copy of one of the shared RetCodes answers, so that no caller changes the shared one.
        /// </summary>
        static RetCode Fail(RetCode code)
        {
            return new RetCode { ResultCode = code.Code, Message = code.Info };
        }

        /// <summary>
        /// Reads a JSON file of the service folder; a missing file reads as a new value.
        /// </summary>
        T Read<T>(string name) where T : new()
        {
            var path = Path.Combine(dir, name);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
        }

        void Write(string name, object value)
        {
            var path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
        }

        internal T ReadFile<T>(string name) where T : new()
        {
            lock (locker)
            {
                return Read<T>(name);
            }
        }

        /// <summary>
        /// Adds items to the list kept in a JSON file of the service folder.
        /// </summary>
        internal void AddToFile<T>(string name, IEnumerable<T> items)
        {
            lock (locker)
            {
                var list = Read<List<T>>(name);
                list.AddRange(items);
                Write(name, list);
            }
        }
    }
}
