namespace GalveLor
{
    /// <summary>
    /// 用户类型
    /// </summary>
    public enum UserTypes
    {
        /// <summary>
        /// 未登录
        /// </summary>
        NotLogin,
        /// <summary>
        /// 普通登录
        /// </summary>
        Normal,
        /// <summary>
        /// Vip用户
        /// </summary>
        Vip,
        /// <summary>
        /// 管理员
        /// </summary>
        VipSupper,
        /// <summary>
        /// 自己
        /// </summary>
        Self = 100
    }
}
