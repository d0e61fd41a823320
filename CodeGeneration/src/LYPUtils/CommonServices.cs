namespace LYPUtils
{
    /// <summary>
    /// 账户的服务
    /// </summary>
    public static class CommonServices
    {
        /// <summary>
        /// 登录和注册
        /// </summary>
        public static UserRegisterHelpter UserRegisterHelpter { get; } = new UserRegisterHelpter();
    }
}
