/*
 * Makes random identifiers: a GUID without hyphens, and a random number string.
 */
using System;

namespace LYPUtils
{
    /// <summary>
    /// 字符串
    /// </summary>
    public static class StrUtils
    {
        static readonly Random random = new Random();

        /// <summary>
        /// 新的Guid（无分隔符）
        /// </summary>
        public static string GetGuid()
        {
            // Format N gives 32 hexadecimal digits.
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 随机的数字串
        /// </summary>
        public static string RandomNumber()
        {
            // Random is not thread-safe, so calls share one instance under a lock. Next excludes
            // its upper bound, so the result is always six digits from 100000 to 999999.
            lock (random)
            {
                return random.Next(100000, 1000000).ToString();
            }
        }
    }
}
