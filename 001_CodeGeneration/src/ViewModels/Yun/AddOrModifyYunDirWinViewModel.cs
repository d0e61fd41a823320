using CodeGeneration.Properties;
using DbModels;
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
    /// One dialog is used for both adding and modifying; IsModify, read when the view loads,
    /// chooses the captions.
    /// </summary>
    class AddOrModifyYunDirWinViewModel : BindBusyWinViewModel
    {
        public string Title { get; set; }
        protected override void OnViewLoaded()
        {
            // IsModify must be set before the view loads, because the captions are not updated if
            // it changes later.
            if (IsModify == true)
            {
                this.Title = "修改用户";
                this.ModifyLab = "原用户名";
                this.ConfirmContent = "确定";
            }
            else
            {
                this.Title = "新增用户";
                this.ConfirmContent = "新增";
                this.ModifyLab = "新用户名";
            }
        }
        public bool IsModify { get; set; } = false;
        public string ModifyLab { get; set; }
        public string ConfirmContent { get; set; }
        public ServiceFileinfo SeviceInfo { get; set; }
        public string FileName { get; set; }
        public DelegateCommand CmdConfirm
        {
            get
            {
                return new DelegateCommand(this.ExecuteCmdConfirm, this.CanExecuteCmdConfirm);
            }
        }
        public ServiceFileinfo ParentSeviceInfo { get; internal set; }
        public int LastInsertId { get; internal set; }
        /// <summary>
        /// The save runs off the UI thread. The result is handled on the UI thread, and the window
        /// closes only on return code 0 or through the completion callback.
        /// </summary>
        private void ExecuteCmdConfirm()
        {
            this.SetBusy(true);
            Action onthreadend = () => {
                this.SetBusy(false);
                this.Close();
            };
            try
            {
                Action a = () =>
                {
                    RetCode ret1 = this.saveOrUpdateYunUser();
                    this.dispatcherInUiThread(new Action<RetCode>((retcode) =>
                    {
                        // retcode comes from saveOrUpdateYunUser, which returns null in the shown
                        // body, so reading ReturnCode here throws.
                        if (retcode.ReturnCode == 0)
                        {
                            onthreadend();
                            return;
                        }
                        else
                        {
                            this.ShowErrorNotification("失败," + ret1.ToString());
                            return;
                        }
                    }), ret1);
                };
                // The third argument, onthreadend, clears busy and closes the window when the
                // worker finishes, so the dialog can close even after an error message.
                LYPUtils.LYPUIUtils.StartAsyncs(a, (e) => {
                    this.dispatcherInUiThread(new Action<Exception>(ex =>
                    {
                        if (ex != null)
                        {
                            this.ShowErrorNotification(ex);
                        }
                    }), e);
                }, onthreadend);
            }
            catch (Exception ex) { this.ShowErrorNotification(ex, "失败"); }
        }
        private bool CanExecuteCmdConfirm()
        {
            return true;
        }
        private RetCode saveOrUpdateYunUser()
        {
            return null;
        }
    
    }
}
