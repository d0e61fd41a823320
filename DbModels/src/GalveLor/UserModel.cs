/*
 * Holds a logged-in user as JSON: identifiers, login name and email, password, creation date and
 * UserType, plus the update licensing data the service sends. ShowName, UserName and Name all read
 * and write LoginName, and Email writes LoginEmail, so setting one of these changes the value read
 * through the others. These aliases and the registration inputs carry JsonIgnore and stay out of
 * the JSON. Identify derives a role from UserType, and GetDowloadTabInfoVersion returns the table
 * versions without a null.
 */
using System;
using System.Collections.Generic;
using LYPUtils.Common;
using Newtonsoft.Json;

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
        /// <summary>
        /// Pwd has no JsonIgnore, so it is serialized with the rest of the model.
        /// </summary>
        string _Pwd = null;
        DateTime _CreateDate = default(DateTime);
        /// <summary>
        /// With no initializer, _UserType starts at the enum's zero value.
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

        #region 账户窗体使用的名称
        /// <summary>
        /// 显示名，即登录名（服务只保存一个名称）
        /// </summary>
        [JsonIgnore]
        public string ShowName { get => LoginName; set => LoginName = value; }

        /// <summary>
        /// 用户名，即登录名
        /// </summary>
        [JsonIgnore]
        public string UserName { get => LoginName; set => LoginName = value; }

        /// <summary>
        /// 注册时填写的用户名，即登录名
        /// </summary>
        [JsonIgnore]
        public string Name { get => LoginName; set => LoginName = value; }

        /// <summary>
        /// 注册时填写的邮箱，即登录邮箱
        /// </summary>
        [JsonIgnore]
        public string Email { get => LoginEmail; set => LoginEmail = value; }

        /// <summary>
        /// 注册时再次输入的密码
        /// </summary>
        [JsonIgnore]
        public string RepeatPwd { get; set; }

        /// <summary>
        /// 注册时的邮箱密码：不收集，不发送
        /// </summary>
        [JsonIgnore]
        public string EmailPwd { get; set; }

        /// <summary>
        /// 注册时输入的验证码
        /// </summary>
        [JsonIgnore]
        public string CodeXYZ { get; set; }

        /// <summary>
        /// 身份，由用户类型得出
        /// </summary>
        [JsonIgnore]
        public UserIdentify Identify
        {
            get
            {
                // The checks rely on the numeric order of UserTypes members. VipSupper or above
                // gives Admin, Normal up to below VipSupper gives User, and anything below Normal
                // gives Visitor. This test must come first, since every Admin value also passes
                // the Normal test.
                if (UserType >= UserTypes.VipSupper)
                    return UserIdentify.Admin;
                return UserType >= UserTypes.Normal ? UserIdentify.User : UserIdentify.Visitor;
            }
        }
        #endregion

        #region 更新窗体使用的授权信息（由服务给出）
        /// <summary>
        /// 授权的程序版本
        /// </summary>
        public string Ver { get; set; }

        /// <summary>
        /// 各个数据表的版本
        /// </summary>
        public Dictionary<string, string> TabInfosVersion { get; set; }

        /// <summary>
        /// 更新前是否要校验机构信息
        /// </summary>
        public bool IsCheckVertify4Update { get; set; }

        /// <summary>
        /// 机构
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// 硬件信息
        /// </summary>
        public string Hardware { get; set; }

        /// <summary>
        /// 人员（设备）编号
        /// </summary>
        public string StuffId { get; set; }

        /// <summary>
        /// CM连接客户端数
        /// </summary>
        public int CmClient { get; set; }

        /// <summary>
        /// CM连接适配器数
        /// </summary>
        public int Cmadapter { get; set; }

        /// <summary>
        /// 要下载的数据表版本
        /// </summary>
        public Dictionary<string, string> GetDowloadTabInfoVersion()
        {
            // A null TabInfosVersion yields a new empty dictionary that is not stored, so entries
            // added to it are lost. A non-null dictionary is returned itself.
            return TabInfosVersion ?? new Dictionary<string, string>();
        }
        #endregion
    }
}
