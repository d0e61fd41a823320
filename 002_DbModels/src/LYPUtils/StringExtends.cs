namespace LYPUtils
{
    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExtends
    {
        /// <summary>
        /// 不为null也不为空
        /// </summary>
        public static bool HasValue(this string str)
        {
            return !string.IsNullOrEmpty(str);
        }
    }
}
