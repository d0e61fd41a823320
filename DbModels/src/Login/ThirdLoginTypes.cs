namespace Login
{
    /// <summary>
    /// 第三方登录类型
    /// </summary>
    public enum ThirdLoginTypes
    {
        /// <summary>
        /// 不是第三方登录
        /// </summary>
        Normal,
        /// <summary>
        /// 支付宝登录
        /// </summary>
        Alipay,
        /// <summary>
        /// QQ登录
        /// </summary>
        QQ,
        /// <summary>
        /// 新浪登录
        /// </summary>
        XinLang
    }
}
