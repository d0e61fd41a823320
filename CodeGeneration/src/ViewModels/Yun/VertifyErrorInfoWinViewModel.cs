/*
 * Shows a verification error text that the opener sets in Text, and closes with an OK result when
 * the user confirms.
 */
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using System.Windows;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// 验证错误信息窗体视图模型
    /// </summary>
    class VertifyErrorInfoWinViewModel:WindowBindBase
    {
        string text;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value); }
        }

        Prism.Commands.DelegateCommand _CmdConfirm;
        /// <summary>
        /// 确定命令
        /// </summary>
        public Prism.Commands.DelegateCommand CmdConfirm
        {
            get
            {
                return _CmdConfirm ?? (_CmdConfirm = new Prism.Commands.DelegateCommand(ExecuteCmdConfirm));
            }
        }

        void ExecuteCmdConfirm()
        {
            // Confirming only closes the window with OK, so the opener gets the same result every
            // time it is confirmed.
            CloseWinByOk();
        }
    }
}
