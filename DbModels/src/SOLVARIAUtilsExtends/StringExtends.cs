namespace SOLVARIAUtilsExtends
{
    /// <summary>
    /// 字符串的扩展
    /// </summary>
    public static class StringExtends
    {
        /// <summary>
        /// 空字符串代替 null
        /// </summary>
        public static string NotNull(this string text)
        {
            return text ?? string.Empty;
        }
    }
}
