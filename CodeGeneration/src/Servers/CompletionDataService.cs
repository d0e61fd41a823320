using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeGeneration.Enums;
using CodeGeneration.Servers.Cls;
using CodeGeneration.UserControls;
using ICSharpCode.AvalonEdit.CodeCompletion;
using DbModels;

namespace CodeGeneration.Servers
{
    /// <summary>
    /// 模板编辑器的代码提示列表
    /// </summary>
    public class CompletionDataService
    {
        /// <summary>
        /// 常用写法，输入“$”后提示
        /// </summary>
        public List<ICompletionData> LisFormartStr { get; } = typeof(CodeTemplateLogicKeyValuePair)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.IsLiteral)
            .Select(f => (ICompletionData)new GenerateCompletionData(f.Name, (string)f.GetRawConstantValue(), 0, CompletionFieldTypes.Html) { Description = f.GetRawConstantValue() })
            .ToList();

        /// <summary>
        /// 模板模型提供的成员，输入“$”或“.”后提示
        /// </summary>
        public List<ICompletionData> LisGroupCompletionData { get; } = typeof(GenerateModel)
            .GetMembers(BindingFlags.Public | BindingFlags.Instance)
            .Select(m => new { m.Name, Complation = m.GetCustomAttribute<ComplationAttribute>() })
            .Where(m => m.Complation != null)
            .Select(m => (ICompletionData)new InterfaceCompletionData(m.Name, m.Complation))
            .ToList();
    }
}
