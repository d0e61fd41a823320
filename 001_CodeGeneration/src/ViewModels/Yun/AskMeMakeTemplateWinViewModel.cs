using CodeGeneration.Properties;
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
        /// The finally block runs as soon as the worker is started, not when it finishes, so the
        /// window is closed and busy is cleared before the result comes back.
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
                        if (retcode.ReturnCode == 0)
                        {
                            this.SetBusy(false);
                            this.Close();
                            return;
                        }
                        else
                        {
                            this.ShowErrorNotification("失败," + ret1.ToString());
                            return;
                        }
                    }), ret1);
                };
                LYPUtils.LYPUIUtils.StartAsyncs(a, (e) =>
                {
                    this.dispatcherInUiThread(new Action<Exception>(ex =>
                    {
                        if (ex != null)
                        {
                            this.ShowErrorNotification(ex);
                        }
                    }), e);
                }, null);
            }
            catch (Exception ex) { this.ShowErrorNotification(ex, "失败"); }
            finally
            {
                // Resets both local store flags together, in one assignment, on every confirm.
                LocalDb.NoUseCodeStandard.Web_LOCALDATASTORE = LJTCsharpDbBase.NoUseCodeStandard.Shares_LOCALDATASTORE = false;
                this.SetBusy(false);
                this.Close();
            }
        }
        private RetCode AskTemplateFun()
        {
         
            return null;
        }
    }
}
