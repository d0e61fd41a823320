/*
 * Sends a password-reset request for the typed login name or email. Confirm checks the input
 * first. Then UpStatusWarning runs CmdHandle and passes the result to one of three handlers. Each
 * handler shows a message and closes the window.
 */
using System;
using CodeGeneration.ui.user;
using LYPUtils;
using LYPUtils.Conf;
using LYPUtils.Messages;
using LYPUtilsExtends.ConfExtends;
using LYPUtilsExtends.Json;
using LYPUtilsExtends.Ui;
using SaveData;
using GalveLor.RetModels;
using Notifications.Wpf;
using GalveLor;
using renlalia.Entity;
using System.Windows;
using CodeGeneration.Model;
using System.Net.Mail;
using System.Windows.Threading;
using CodeGeneration.Extentions;

namespace CodeGeneration.ViewModels.User
{
    /// <summary>
    /// 忘记密码
    /// </summary>
    class FindPwdWinViewModel : UserViewModelBase
    {

        protected override void OnViewLoaded()
        {
        }
        public string LoginNameOrEmail { get; set; }

        /// <summary>
        /// Each read of this property builds a new command that runs ExecuteCmdConfirm.
        /// </summary>
        public Prism.Commands.DelegateCommand CmdConfirm { get => new Prism.Commands.DelegateCommand(ExecuteCmdConfirm); }

        private void ExecuteCmdConfirm()
        {
            if (CheckControl())
            {
                // No request is sent when CheckControl fails, and the window then stays open for
                // another try.
                UpStatusWarning(() => CmdHandle(), HandleSendFailed, HandleSendOk, HandleSendError);
            }
        }
        private bool CheckControl()
        {
            // Only null or "" is rejected; input of only spaces passes and is sent as typed.
            if (string.IsNullOrEmpty(LoginNameOrEmail))
            {
                ToastMessage.Toast.ShowDialogIconWarning("你的输入还是空的");
                return false;
            }
            return true;
        }

        public FindPwdWinViewModel()
        {

        }

        /// <summary>
        /// Asks the service to reset the password; Retdata carries the address it was mailed to.
        /// </summary>
        private RetCode CmdHandle()
        {
            return DbModels.NetWorks.UserClient.FindPwd(LoginNameOrEmail, XYM);
        }
        private void HandleSendFailed(RetCode retcode)
        {
            ToastNotificationHelper.ShowDefaultDialogInfo("发送密码的请求信息失败,请检查你的邮箱是否错误");
            Window.Close();
        }
        private void HandleSendOk(RetCode retcode)
        {
            //更新成功
            var webReturnCode = retcode.Retdata;
            // Retdata is expected to carry the address the reset was sent to.
            ToastNotificationHelper.ShowDefaultDialogInfo($"密码已经重置,请登录邮箱:<<{webReturnCode.Email}>>, 查看密码! 请1-3分钟,不见新邮件时,重新点击尝试重拿support@mailer.example 发送邮件");
            Window.Close();
        }

        private void HandleSendError(RetCode retcode)
        {
            // This shows the same message as HandleSendFailed and also closes the window, so the
            // user cannot tell the two outcomes apart.
            ToastNotificationHelper.ShowDefaultDialogInfo("发送密码的请求信息失败,请检查你的邮箱是否错误");
            Window.Close();
        }
    }
}
