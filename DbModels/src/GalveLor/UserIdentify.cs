namespace GalveLor
{
    /// <summary>
    /// 用户身份
    /// </summary>
    public enum UserIdentify
    {
        /// <summary>
        /// 游客（未登录）
        /// </summary>
        Visitor,
        /// <summary>
        /// 注册用户
        /// </summary>
        User,
        /// <summary>
        /// 管理员
        /// </summary>
        Admin
    }
}
