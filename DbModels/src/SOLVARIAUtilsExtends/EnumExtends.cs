/*
 * Turns table types into Chinese display names.
 */
using DbModels;

namespace SOLVARIAUtilsExtends
{
    /// <summary>
    /// 枚举的显示名称
    /// </summary>
    public static class EnumExtends
    {
        /// <summary>
        /// 表类型的显示名称
        /// </summary>
        public static string ToName(this TableTypes tableTypes)
        {
            switch (tableTypes)
            {
                case TableTypes.Table:
                    return "表";
                case TableTypes.View:
                    return "视图";
                // Any value other than Table or View shows as an empty string.
                default:
                    return string.Empty;
            }
        }
    }
}
