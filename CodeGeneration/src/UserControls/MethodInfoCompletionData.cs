/*
 * Completion entry for a method, shown as its signature.
 */
using System.Linq;
using System.Reflection;
using CodeGeneration.Servers.Cls;
using DbModels;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// 代码提示：类型的方法
    /// </summary>
    public class MethodInfoCompletionData : GenerateCompletionData
    {
        /// <summary>
        /// Text is the name followed by the parameter type names and parameter names; for example,
        /// a method Add(int a, string b) gives "Add(Int32 a, String b)".
        /// </summary>
        public MethodInfoCompletionData(MethodInfo methodInfo)
            : base(methodInfo.Name + "(" + string.Join(", ", methodInfo.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name)) + ")", CompletionFieldTypes.Method)
        {
            // The return type name goes before the signature, for example "Void Add(Int32 a,
            // String b)".
            Description = methodInfo.ReturnType.Name + " " + Text;
        }
    }
}
