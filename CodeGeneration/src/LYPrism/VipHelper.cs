using System;
using DbModels.NetWorks;
using GalveLor;
using GalveLor.RetModels;

namespace LYPrism
{
    /// <summary>
    /// 当前登录的用户
    /// </summary>
    public static class VipHelper
    {
        static UserModel _User;

        /// <summary>
        /// 当前用户，未登录为null
        /// </summary>
        public static UserModel User
        {
            get { return _User; }
            set
            {
                _User = value;
                // Raised on every set, even with the same value, on the setter's thread.
                UserChanged?.Invoke();
            }
        }

        /// <summary>
        /// 当前用户改变（登录、退出、修改）后
        /// </summary>
        public static event Action UserChanged;

        /// <summary>
        /// 当前用户的级别，未登录为NotLogin
        /// </summary>
        public static UserTypes UserType
        {
            get { return User == null ? UserTypes.NotLogin : User.UserType; }
        }

        /// <summary>
        /// 结束服务的会话（清除会话Cookie）
        /// </summary>
        public static void DoUnLogin()
        {
            // Does not clear User; the current user stays until it is set to null.
            if (User != null)
            {
                UserClient.Exit();
            }
        }

        /// <summary>
        /// 购买用户级别：没有购买服务，总是回答未支付，级别不变
        /// </summary>
        public static RetCode ToBuy(UserTypes toUserTypes)
        {
            // Always an error result, so callers treat it as not paid.
            return RetCodes.Error($"没有可用的购买服务，未支付，用户级别仍然是{UserType}（需要{toUserTypes}）");
        }
    }
}
