/*
 * Sets a property by name through reflection.
 */
namespace LYPUtils
{
    /// <summary>
    /// 对象扩展
    /// </summary>
    public static class ObjectExtends
    {
        /// <summary>
        /// 按属性名赋值
        /// </summary>
        public static void SetValue(this object obj, string propertyName, object value)
        {
            // The name must match a public instance property exactly, including case.
            obj.GetType().GetProperty(propertyName).SetValue(obj, value);
        }
    }
}
