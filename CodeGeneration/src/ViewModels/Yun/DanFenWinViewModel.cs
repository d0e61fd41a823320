/*
 * Sends a star rating for a shared entry and updates the entry's star locally. The confirm command
 * runs danFenFun on a background thread. Back on the UI thread, it closes the window on success,
 * or shows the message and passes the code to ProcessUserRetcode. Model must be set before
 * confirming, as DownloadByStroeWinViewModel does before showing the window.
 */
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
using DbModels.NetWorks.Clients;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// Rates a shared template with a star value.
    /// </summary>
    public class DanFenWinViewModel : BindBusyWinViewModel
    {
        //用来作为交易的依据
        public SharesEntity Model { get; set; }
        /// <summary>
        /// The chosen rating. It is copied into Model.Star before the request and sent as the vote
        /// value.
        /// </summary>
        public int CheckStar { get; set; }
        public DelegateCommand CmdConfirm
        {
            get
            {
                return new DelegateCommand(this.ExecuteCmdConfirm, this.CanExecuteCmdConfirm);
            }
        }
        /// <summary>
        /// On success the window closes; the caller shows the new rating.
        /// </summary>
        private void ExecuteCmdConfirm()
        {
            this.SetBusy(true);
            try
            {
                Action a = () =>
                {
                    var ret1 = this.danFenFun();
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
                            this.SetBusy(false);
                            this.ShowErrorNotification("失败," + ret1.RetMsg);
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
        /// The chosen star is sent as this user's rating; on success Model takes the entry's new
        /// average.
        /// </summary>
        private RetCode danFenFun()
        {
            // Model.Star takes the chosen star before the call. If the call fails or returns no
            // entity, Model keeps the chosen star instead of its earlier value.
            this.Model.Star=this.CheckStar;
            var ret = YunStoreClient.TouPiao(this.Model, this.CheckStar);
            // Only a SharesEntity in Data replaces the star: a chosen 5 with a returned star of 4
            // leaves Model.Star at 4.
            if (ret.Data is SharesEntity rated)
            {
                this.Model.Star = rated.Star;
            }
            return ret;
       
        }
    }
}
