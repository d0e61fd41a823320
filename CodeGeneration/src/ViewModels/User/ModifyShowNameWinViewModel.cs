/*
 * Lets a signed-in user change their display name in a small window. The window hands its name
 * text box to the view model, whose load hook adds a Ctrl+Enter shortcut. That shortcut and the
 * confirm command run the same checks on the login name and the new name. They then pass CmdHandle
 * to UpStatusWarning with handlers for failure, success and an unchanged row count.
 */
using LYPUtilsExtends.Ui;
using LYPUtils;
using LYPUtils.Conf;
using LYPUtils.Messages;
using SaveData;
using System;
using System.Windows;
using System.Windows.Input;
using renlalia;
using CodeGeneration.ui.user;
using CodeGeneration.Model;
using DbModels;
using GalveLor.RetModels;
using NetStandardService.Models.RetModels;
using GalveLor;
using renlalia.Entity;

namespace CodeGeneration.ViewModels.User
{
    class ModifyShowNameWinViewModel : BindBusyWinViewModel
    {
        protected override void OnViewLoaded()
        {
            // TxtShowName must already be set by the window at this point, since the handler is
            // attached to it directly.
            TxtShowName.KeyUp += TxtShowName_KeyUp;
        }


        /// <summary>
        /// 显示名的输入框，由窗体交给视图模型
        /// </summary>
        internal System.Windows.Controls.TextBox TxtShowName { get; set; }

        private void TxtShowName_KeyUp(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control alone, so Ctrl+Shift+Enter does nothing; marking the
            // event handled keeps this Enter from reaching further handlers.
            if (e.Key == Key.Enter && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                ExecuteCmdConfirm();
                e.Handled = true;
            }
        }
        public string ShowName { get; set; } = null;

        /// <summary>
        /// The getter builds a new command on every read.
        /// </summary>
        public Prism.Commands.DelegateCommand CmdConfirm { get => new Prism.Commands.DelegateCommand(ExecuteCmdConfirm); }

        private void ExecuteCmdConfirm()
        {
            string name = LYPrism.VipHelper.User?.LoginName;
            // Lengths are checked inclusively: 3 and 10 characters pass, 2 or 11 fail.
            if (string.IsNullOrEmpty(name) || name.Length < 3 || name.Length > 10)
            {
                MessageUtils.ShowWarning("请检查你的登录用户名不能为空,且必须是3-10长度");
                return;
            }
            // ShowName starts null, so confirming before anything is typed always stops here.
            if (string.IsNullOrEmpty(ShowName) || ShowName.Length < 3 || ShowName.Length > 10)
            {
                MessageUtils.ShowWarning("同志,起昵称别那么吝啬,起码3-10长度留着");
                return;
            }
            UpStatusWarning(() => CmdHandle(), HandleConfirmFailed, HandleConfirmOk, HandleNoRowChanged);
        }

        /// <summary>
        /// When signed out, nothing is changed. When signed in, the service changes the name and the
        /// current user takes it only after the service succeeds.
        /// </summary>
        private RetCode CmdHandle()
        {

            if (LYPrism.VipHelper.User == null)
            {
                RetCode retCode = RetCodes.NotLogin;
                return retCode;
            }
            else
            {
                var retCode = DbModels.NetWorks.UserClient.ModifyLoginName(ShowName);
                if (retCode.IsSuccess())
                {
                    LYPrism.VipHelper.User.ShowName = ShowName;
                    LYPrism.VipHelper.User = LYPrism.VipHelper.User;
                }

                return retCode;
            }
        }

        private void HandleConfirmFailed(RetCode retcode)
        {
            MessageUtils.ShowError("显示昵称修改失败:" + retcode.Message);
        }

        private void HandleConfirmOk(RetCode retcode)
        {
            // The toast appears only for a positive Retdata, but the window closes on every
            // successful result.
            if (retcode.Retdata > 0)
            {
                ToastMessage.Toast.ShowDialogIconSuccess("你已经成功修改显示名为<<" + ShowName + ">>,登录时也用这个名称", "操作成功");
            }

            Window.Close();
        }

        private void HandleNoRowChanged(RetCode retcode)
        {
            MessageUtils.ShowDialog($"没有返回改变的行:{retcode.Retdata}");
        }
    }
}
