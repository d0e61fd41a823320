using System.Linq;

namespace LYPUtils
{
    /// <summary>
    /// 输入检查
    /// </summary>
    public static class CommonMetods
    {
        /// <summary>
        /// 每个字符串都有值（非空）
        /// </summary>
        public static bool TestStringArrHasValue(string[] values)
        {
            return values.All(v => !string.IsNullOrEmpty(v));
        }

        /// <summary>
        /// 每个值都已经填写（非null，字符串非空）
        /// </summary>
        public static bool TestObjAllIsInited(params object[] values)
        {
            return values.All(v => v != null && !(v is string s && s.Length == 0));
        }
    }
}
