/*
 * Holds one static StringBuilder. ClearStringBuilder empties it and returns that same object, so
 * text left by an earlier caller is lost on each call.
 */
using System.Text;

namespace DbModels.Applications
{
    /// <summary>
    /// 共用的对象
    /// </summary>
    public static class OpenSoftSets
    {
        static readonly StringBuilder stringBuilder = new StringBuilder();

        /// <summary>
        /// 清空并返回共用的StringBuilder
        /// </summary>
        public static StringBuilder ClearStringBuilder()
        {
            return stringBuilder.Clear();
        }
    }
}
