namespace Login
{
    /// <summary>
    /// 登录客户端的类型
    /// </summary>
    public enum ClientTypes
    {
        /// <summary>
        /// 后台登录
        /// </summary>
        Rest,
        /// <summary>
        /// 网页
        /// </summary>
        Web
    }
}
