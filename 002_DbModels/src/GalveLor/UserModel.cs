using System;
using LYPUtils.Common;

namespace GalveLor
{
    /// <summary>
    /// 登录返回
    /// </summary>
    public class UserModel : BindBase
    {
        string _Uid = null;
        string _LoginName = null;
        string _LoginEmail = null;
        string _Pwd = null;
        /// <summary>
        /// Left at DateTime.MinValue until a value is assigned.
        /// </summary>
        DateTime _CreateDate = default(DateTime);
        /// <summary>
        /// Defaults to the enum's zero value when never assigned.
        /// </summary>
        UserTypes _UserType;

        public string Uid { get => _Uid; set => _Uid = value; }
        public string LoginName { get => _LoginName; set => _LoginName = value; }
        public string LoginEmail { get => _LoginEmail; set => _LoginEmail = value; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Pwd { get => _Pwd; set => _Pwd = value; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get => _CreateDate; set => _CreateDate = value; }
        /// <summary>
        /// 0普通用户：1=表示已经提qq群,2=提出qq群（临时用户）,3=vip
        /// </summary>
        public UserTypes UserType { get => _UserType; set => _UserType = value; }
    }
}
