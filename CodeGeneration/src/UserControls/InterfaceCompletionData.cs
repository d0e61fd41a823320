/*
 * Completion entry for a GenerateModel member; its kind and description come from the member's
 * ComplationAttribute.
 */
using CodeGeneration.Servers.Cls;
using DbModels;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// 代码提示：模板模型（GenerateModel）提供的成员
    /// </summary>
    public class InterfaceCompletionData : GenerateCompletionData
    {
        /// <summary>
        /// complation must not be null, because FiledTypes is read from it.
        /// </summary>
        public InterfaceCompletionData(string text, ComplationAttribute complation)
            : base(text, complation.FiledTypes)
        {
            Description = complation.Description;
        }
    }
}
