/*
 * Stores a checked flag per DelegateCommand and turns it into button text. Checked writes the flag
 * and Content reads it, both through one shared weak table keyed by the command.
 */
using System.Runtime.CompilerServices;
using Prism.Commands;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// 可勾选的命令（如跳过版本）：勾选状态和按钮上的文字
    /// </summary>
    public static class CheckCommandExtends
    {
        /// <summary>
        /// 命令的勾选状态
        /// </summary>
        class CheckState
        {
            public bool IsChecked;
        }

        static readonly ConditionalWeakTable<DelegateCommand, CheckState> states = new ConditionalWeakTable<DelegateCommand, CheckState>();

        /// <summary>
        /// 设置勾选状态
        /// </summary>
        public static void Checked(this DelegateCommand command, bool isChecked)
        {
            states.GetOrCreateValue(command).IsChecked = isChecked;
        }

        extension(DelegateCommand command)
        {
            /// <summary>
            /// 按钮上的文字：未勾选时为跳过版本，勾选后为取消跳过
            /// </summary>
            public object Content
            {
                // A command never passed to Checked gets a new unchecked state here, so its text
                // is the skip-version name.
                get { return states.GetOrCreateValue(command).IsChecked ? "取消跳过" : UpdateWinViewModel.SkipVerName; }
            }
        }
    }
}
