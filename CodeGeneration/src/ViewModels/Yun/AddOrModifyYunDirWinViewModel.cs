/*
 * Adds a cloud directory under a parent entry or renames an existing one, as IsModify chooses.
 * When the view loads, the captions are picked from IsModify. The confirm command runs
 * saveOrUpdateYunDir on a background thread and hands its RetCode back to the UI thread. There the
 * window closes with an OK result on success; otherwise the message is shown and the window stays
 * open. IsModify, FileName, and either SeviceInfo or ParentSeviceInfo must be set before
 * confirming, and LastInsertId can be read after an add.
 */
using CodeGeneration.Properties;
using DbModels;
using LYPUtils;
using LYPUtilsExtends.RetModelExtends;
using Prism.Commands;
using Prism.Mvvm;
using PropertyChanged;
using System;
using GalveLor.RetModels;
using DbModels.NetWorks;
using SaveData.Yun;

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
                this.Title = "修改目录";
                this.ModifyLab = "目录名";
                this.ConfirmContent = "确定";
            }
            else
            {
                this.Title = "新增目录";
                this.ConfirmContent = "新增";
                this.ModifyLab = "新目录名";
            }
        }
        public bool IsModify { get; set; } = false;
        public string ModifyLab { get; set; }
        public string ConfirmContent { get; set; }
        /// <summary>
        /// Read only when IsModify is true, as the entry to rename.
        /// </summary>
        public ServiceFileinfo SeviceInfo { get; set; }
        public string FileName { get; set; }
        public DelegateCommand CmdConfirm
        {
            get
            {
                return new DelegateCommand(this.ExecuteCmdConfirm, this.CanExecuteCmdConfirm);
            }
        }
        /// <summary>
        /// Read only when adding, as the parent that receives the new directory.
        /// </summary>
        public ServiceFileinfo ParentSeviceInfo { get; internal set; }
        /// <summary>
        /// Set only after a successful add, from the returned Data. A rename or a failed add leaves
        /// the previous value, which is 0 by default.
        /// </summary>
        public int LastInsertId { get; internal set; }
        /// <summary>
        /// The save runs off the UI thread. The result is handled on the UI thread, and the window
        /// closes only on return code 0.
        /// </summary>
        private void ExecuteCmdConfirm()
        {
            this.SetBusy(true);
            Action onthreadend = () => {
                this.SetBusy(false);
                this.CloseWinByOk();
            };
            try
            {
                Action a = () =>
                {
                    RetCode ret1 = this.saveOrUpdateYunDir();
                    this.dispatcherInUiThread(new Action<RetCode>((retcode) =>
                    {
                        if (retcode.ReturnCode == RetCode.Success)
                        {
                            onthreadend();
                            return;
                        }
                        else
                        {
                            // On failure busy is cleared and the window stays open, so the user
                            // can change FileName and confirm again.
                            this.SetBusy(false);
                            this.ShowErrorNotification("失败," + ret1.Message);
                            this.ProcessUserRetcode(ret1);
                            return;
                        }
                    }), ret1);
                };
                LYPUtils.LYPUIUtils.StartAsyncs(a, (e) => {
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
        private bool CanExecuteCmdConfirm()
        {
            return true;
        }
        /// <summary>
        /// 修改云目录的名称，或在上级云目录下新建目录（LastInsertId为新目录的Id）
        /// </summary>
        private RetCode saveOrUpdateYunDir()
        {
            if (IsModify)
            {
                return YunSyncClient.ReName(SaveYunHandleUtils.ServiceId(SeviceInfo), FileName);
            }
            var ret = YunSyncClient.AddDir(SaveYunHandleUtils.ServiceId(ParentSeviceInfo), FileName);
            if (ret.IsSuccess())
            {
                // ret.Data must hold a boxed int here; any other type throws InvalidCastException.
                LastInsertId = (int)ret.Data;
            }
            return ret;
        }
    
    }
}
