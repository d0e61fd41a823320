/*
 * Normalizes path separators, and pulls the first regex match out of text.
 */
using System.Text.RegularExpressions;

namespace LYPUtils
{
    /// <summary>
    /// 正则与路径文本
    /// </summary>
    public static class RegexUtils
    {
        /// <summary>
        /// 路径统一用/分隔，去掉重复的分隔符
        /// </summary>
        public static string HandlePath(string path)
        {
            // Backslashes become slashes first, then any run of slashes collapses, so a\\b//c
            // gives a/b/c.
            return Regex.Replace(path.Replace('\\', '/'), "/{2,}", "/");
        }

        /// <summary>
        /// 第一个匹配的文本，没有匹配时为空
        /// </summary>
        public static string GetRegexAsSubGroup(string input, string pattern)
        {
            var match = Regex.Match(input, pattern);
            // Value is the whole match text, not a capture group.
            return match.Success ? match.Value : "";
        }
    }
}
