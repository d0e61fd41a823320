/*
 * Returns an enum member's Description converted to the wanted type, falling back to its name. A
 * value with no matching field, such as combined flags, converts the ToString name instead; a
 * string that fails to convert throws.
 */
using System;
using System.ComponentModel;

namespace DbModels.Enums
{
    /// <summary>
    /// 枚举的扩展
    /// </summary>
    public static class Extends
    {
        /// <summary>
        /// 枚举项的 Description 所给的值
        /// </summary>
        public static TValue GetValue<TEnum, TValue>(TEnum value) where TEnum : Enum
        {
            var field = typeof(TEnum).GetField(value.ToString());
            var description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return (TValue)Convert.ChangeType(description?.Description ?? value.ToString(), typeof(TValue));
        }
    }
}
