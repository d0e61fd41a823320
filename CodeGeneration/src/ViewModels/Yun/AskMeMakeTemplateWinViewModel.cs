/*
 * Sends a request, built from a phone number and a description, for a template to be made. The
 * confirm command calls YunStoreClient.AskTemplate on a background thread. Back on the UI thread,
 * it closes the window on success, or shows the returned message and leaves the window open.
 */
using CodeGeneration.Properties;
using DbModels.NetWorks.Clients;
using LYPUtils;
using LYPUtilsExtends.RetModelExtends;
using Prism.Commands;
using Prism.Mvvm;
using PropertyChanged;
using System;
using GalveLor.RetModels;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// Dialog that sends a template request built from the telephone and description fields.
    /// </summary>
    class AskMeMakeTemplateWinViewModel : BindBusyWinViewModel
    {
         /// <summary>
         /// Passed as is to AskTemplate; nothing here checks that it is filled in, and
         /// CanExecuteCmdConfirm always allows confirming.
         /// </summary>
         public string Telephone { get; set; }
         public string Decription { get; set; }
        public DelegateCommand CmdConfirm
        {
            get
            {
                return new DelegateCommand(this.ExecuteCmdConfirm, this.CanExecuteCmdConfirm);
            }
        }
        private bool CanExecuteCmdConfirm()
        {
            return true;
        }
        /// <summary>
        /// The request is sent off the UI thread; the window closes when the service has taken it.
        /// </summary>
        private void ExecuteCmdConfirm()
        {
            this.SetBusy(true);
            try
            {
                Action a = () =>
                {
                    var ret1 = this.AskTemplateFun();
                    this.dispatcherInUiThread(new Action<RetCode>((retcode) =>
                    {
                        if (retcode.ReturnCode == RetCode.Success)
                        {
                            this.SetBusy(false);
                            this.Close();
                            return;
                        }
                        else
                        {
                            // Failure here shows only the message; unlike the other dialogs, the
                            // code is not passed to ProcessUserRetcode.
                            this.SetBusy(false);
                            this.ShowErrorNotification("失败," + ret1.Message);
                            return;
                        }
                    }), ret1);
                };
                // The second callback receives an exception that may be null. In both cases it
                // returns to the UI thread and clears busy.
                LYPUtils.LYPUIUtils.StartAsyncs(a, (e) =>
                {
                    this.dispatcherInUiThread(new Action<Exception>(ex =>
                    {
                        if (ex != null)
                        {
                            this.ShowErrorNotification(ex);
                        }
                        this.SetBusy(false);
                    }), e);
                }, null);
            }
            catch (Exception ex) { this.ShowErrorNotification(ex, "失败"); }
        }
        /// <summary>
        /// 请人制作模板：请求发给服务
        /// </summary>
        private RetCode AskTemplateFun()
        {
            return YunStoreClient.AskTemplate(Telephone, Decription);
        }
    }
}
