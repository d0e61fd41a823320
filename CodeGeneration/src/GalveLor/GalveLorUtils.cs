namespace GalveLor
{
    /// <summary>
    /// 当前用户
    /// </summary>
    public static class GalveLorUtils
    {
        /// <summary>
        /// 当前用户（VipHelper.User），没有登录时为未登录（NotLogin）的用户
        /// </summary>
        public static UserModel GetLastUserInfo()
        {
            return LYPrism.VipHelper.User ?? new UserModel { UserType = UserTypes.NotLogin };
        }
    }
}
