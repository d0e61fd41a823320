using Ef;
using GalveLor.Entity;
using DbModels;
using LYPUtils;
using LYPUtilsExtends.RetModelExtends;
using Prism.Commands;
using Prism.Mvvm;
using PropertyChanged;
using System;
using GalveLor.DbCls;
using GalveLor.RetModels;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// Rates a shared template with a star value and downloads it into the workspace.
    /// </summary>
    public class DanFenWinViewModel : BindBusyWinViewModel
    {
        //用来作为交易的依据
        public SharesEntity Model { get; set; }
        public int CheckStar { get; set; }
        public DelegateCommand CmdConfirm
        {
            get
            {
                return new DelegateCommand(this.ExecuteCmdConfirm, this.CanExecuteCmdConfirm);
            }
        }
        /// <summary>
        /// On success the east region switches to YunShares before the window closes, so the list
        /// is shown after the download.
        /// </summary>
        private void ExecuteCmdConfirm()
        {
            this.SetBusy(true);
            try
            {
                Action a = () =>
                {
                    var ret1 = this.downloadByStoreFun();
                    this.dispatcherInUiThread(new Action<RetCode>((retcode) =>
                    {
                        if (retcode.ReturnCode == 0)
                        {
                            mRegionManager.ChangeToEast<YunShares>();
                            this.SetBusy(false);
                            this.Close();
                            return;
                        }
                        else
                        {
                            this.ShowErrorNotification("失败," + ret1.RetMsg);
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
                    }), e);
                }, null);
            }
            catch (Exception ex) { this.ShowErrorNotification(ex, "失败"); }
            finally
            {
                // The flags are reset right after the worker starts, not after the download ends.
                LocalDb.NoUseCodeStandard.Shares_Date_LOCALDATASTORE =
                    CodeGenerationDb.NoUseCodeStandard.LocalVerion_LOCALDATASTORE =
                    CodeGenerationDb.NoUseCodeStandard.ServiceFileinfo_LOCALDATASTORE =
                    LocalDb.NoUseCodeStandard.Shares_LOCALDATASTORE = false;
            }
        }
        private bool CanExecuteCmdConfirm()
        {
            return true;
        }
        /// <summary>
        /// The chosen star is written into Model before the download, so the saved entity carries
        /// the new rating.
        /// </summary>
        private RetCode downloadByStoreFun()
        {
            this.Model.Star=this.CheckStar;
            return DownloadFun.downloadImplementFun(new SharesEntity[] { Model }, "workspace",true,true,true,true,true,true,true, enDbType.Shares, enDbType.vipchnageeditdb, enDbType.ss_Date);
       
        }
    }
}
