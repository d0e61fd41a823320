/*
 * View model for a warning window that shows fixed text; its confirm command closes the window
 * through the inherited CloseWinByOk.
 */
using Prism.Commands;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// 警告提示窗体视图模型
    /// </summary>
    public class WarningWinViewModel : WindowBindBase
    {
        public WarningWinViewModel(string text)
        {
            Text = text;
            CmdConfirm = new DelegateCommand(CloseWinByOk);
        }

        /// <summary>
        /// 提示内容
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand CmdConfirm { get; }
    }
}
