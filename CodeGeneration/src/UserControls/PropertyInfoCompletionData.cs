/*
 * Completion entry for a property, inserted by its name.
 */
using System.Reflection;
using CodeGeneration.Servers.Cls;
using DbModels;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// 代码提示：类型的属性
    /// </summary>
    public class PropertyInfoCompletionData : GenerateCompletionData
    {
        public PropertyInfoCompletionData(PropertyInfo propertyInfo)
            : base(propertyInfo.Name, CompletionFieldTypes.Props)
        {
            // The type name and the property name are paired, so an int property named Count shows
            // "Int32 Count".
            Description = propertyInfo.PropertyType.Name + " " + propertyInfo.Name;
        }
    }
}
