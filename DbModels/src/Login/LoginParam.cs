using ElsaVia;
using System;

namespace Login
{
    /// <summary>
    /// 登录 参数
    /// </summary>
    public class LoginParam
    {
        /// <summary>
        /// 登录类型(b,c)
        /// </summary>
        public ClientTypes LoginType { get; set; }

        /// <summary>
        /// FORM指定的GUID
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 登录成功的跳转路由
        /// </summary>
        public RedirectInfo SuccesRedirect { get; set; }

        /// <summary>
        /// 程序类型
        /// </summary>
        public ProgrameTypes ProgrameTypes { get; set; }
        /// <summary>
        /// 第三方登录类型
        /// </summary>
        public ThirdLoginTypes ThirdLoginType { get; set; }
    }
}
