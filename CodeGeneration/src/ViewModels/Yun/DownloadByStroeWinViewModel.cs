/*
 * Downloads one shared entry into a folder the user picks, then updates the matching nodes of the
 * local tree. On load, the entry is deserialized from mGlobData.BindFilesSerize and named in the
 * title. The download command first opens SelectDownloadPathWin, then runs download on a
 * background thread and stores the result in DownloadRet before the UI thread closes the window or
 * shows the error. download calls DownloadFun and filters the returned entries. It then walks the
 * local tree, saving checkbox state for every node that matches by Id and copying SelectModel's
 * star onto it. CmdTP instead opens the rating dialog for the same entry.
 */
using DbModels;
using LYPUtils;
using Ef;
using LYPUtilsExtends.FileUtils;
using LYPUtilsExtends.RetModelExtends;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using PropertyChanged;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using LYPUtils.Converts.Encodings;
using LYPUtilsExtends.Winforms;
using GalveLor.RetModels;
using GalveLor.DbCls;
using GalveLor.Entity;
using Yj;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// Downloads the shared entity that was serialized into mGlobData.BindFilesSerize into the
    /// folder chosen in SelectDownloadPathWin.
    /// </summary>
    internal class DownloadByStroeWinViewModel : BindCanNitoficationBusyWinViewModelBase
    {
        protected override void OnViewLoaded()
        {
            // Runs on every view load; a second load re-reads mGlobData.BindFilesSerize and
            // replaces DowndLoadEntity.
            Download();
        }
        public string Title { get; set; }
        private void Download()
        {
            // When the cast fails, DowndLoadEntity becomes null.
            this.DowndLoadEntity = JyMsgUtils2.DeSerializeObj(mGlobData.BindFilesSerize ) as SharesEntity;
            // A null entity leaves the title as just the prefix, since string concatenation treats
            // null as empty.
            this.Title = "下载" + DowndLoadEntity?.ProjectName;
        }
        public SharesEntity DowndLoadEntity { get; set; }
        public SharesEntity SelectModel { get; set; }
        public ObservableCollection<SharesEntity> ObsShares { get; set; }
        public string BindFilesSerize { get; set; }
        public DelegateCommand CmdDownload
        {
            get
            {
                return new DelegateCommand(this.ExecuteCmdDownload, this.CanExecuteCmdDownload);
            }
        }
        private bool CanExecuteCmdDownload()
        {
            return true;
        }
        private void ExecuteCmdDownload()
        {
            // The folder is chosen before busy is set, so a cancelled choice returns with nothing
            // to reset.
            if (!ChooseDownloadPath())
            {
                return;
            }
            this.SetBusy(true);
            try
            {
                Action a = () =>
                {
                    var ret1 = this.download();
                    // Assigned on the worker thread before the UI callback runs, so it holds the
                    // result even after the window closes.
                    DownloadRet = ret1;
             this.dispatcherInUiThread(new Action<RetCode>((retcode) =>
             {
                 if (retcode.ReturnCode == RetCode.Success)
                 {
                     this.SetBusy(false);
                     // The window also closes when no entries qualified, because that case still
                     // returns the successful retcode.
                     this.Close();
                     return;
                 }
                 else
                 {
                     this.SetBusy(false);
                     this.ShowErrorNotification("失败," + ret1.RetMsg);
                     this.ProcessUserRetcode(ret1);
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
                        this.SetBusy(false);
                    }), e);
                }, null);
            }
            catch (Exception ex) { this.ShowErrorNotification(ex ,"失败"); }
        }
        /// <summary>
        /// Shares the download command's can-execute check; rates the entry (DanFenWin), then closes.
        /// </summary>
        public DelegateCommand CmdTP
        {
            get
            {
                // Reuses the download's can-execute check, which always returns true.
                return new DelegateCommand(this.ExecuteCmdTP, this.CanExecuteCmdDownload);
            }
        }
        private void ExecuteCmdTP()
        {
            this.SetBusy(true);
            try
            {
                var danFen = new Views.Yun.DanFenWin();
                ((DanFenWinViewModel)danFen.DataContext).Model = DowndLoadEntity;
                danFen.ShowD();
                // Close runs once ShowD returns, whatever happened in the rating window.
                Close();
            }
            catch (Exception ex) { this.ShowErrorNotification(ex, "失败"); }
            finally
            {
                // Busy is cleared in finally, so it resets even if opening DanFenWin throws.
                this.SetBusy(false);
            }
        }
        public DownloadByStroeWinViewModel()
        {
        }

        /// <summary>
        /// 下载到的目录
        /// </summary>
        public string DownloadPath { get; set; }

        /// <summary>
        /// 最后一次下载的结果，没有下载时为null
        /// </summary>
        public RetCode DownloadRet { get; private set; }

        /// <summary>
        /// 在模板目录下选择下载到的目录，取消时返回false
        /// </summary>
        private bool ChooseDownloadPath()
        {
            var win = new Views.Yun.SelectDownloadPathWin();
            win.ShowD();
            DownloadPath = ((SelectDownloadPathWinViewModel)win.DataContext).SelectedPath;
            // SelectedPath stays null unless SelectDownloadPathWin's confirm command set it, so
            // closing that window any other way counts as a cancel.
            return !string.IsNullOrEmpty(DownloadPath);
        }
       
        /// <summary>
        /// Returns the download's RetCode. Business exceptions are mapped to BusinessExceptionCode
        /// with their message, and other exceptions are wrapped together with the last retcode.
        /// </summary>
        private RetCode download()
        {
            // DoUnknown is the retcode the catch wraps when DownloadFun throws before returning.
            RetCode retcode = RetCode.DoUnknown;

            try
            {
                retcode = DownloadFun.downloadImplementFun(new SharesEntity[] { DowndLoadEntity },DownloadPath,true,true,true,true,true , true,true, enDbType.Shares, enDbType.vipchnageeditdb, enDbType.ss_Date);
                //看看返回的结果
                if (retcode.ReturnCode == RetCode.Success)
                {
                    // If ReturnObject is not a SharesEntity array, this is null. The Where below
                    // then throws ArgumentNullException, and the catch wraps it.
                    SharesEntity[] materialsShares =retcode.ReturnObject as SharesEntity[];
                    // The local tree is loaded once per download and searched below.
                    var cShares = Ef.PUtils.FindRootDir_HQ.LoadChild();
                    //傻瓜终端类下有不会循环出来,
                    SharesEntity  theGetmShares = null;
                    
                    // Keeps only entities with a positive Id whose FileId is non-zero and
                    // different from Id. This is a lazy query, so it is evaluated again by Count,
                    // ToArray and each Contains.
                    var supList = materialsShares.Where(p => {
                        // An entity with Id 5 and FileId 9 is kept; Id 5 with FileId 5, or any
                        // entity with FileId 0, is dropped.
                        return p.Id > 0 && p.FileId != p.Id && p.FileId != 0;
                    });
                    // Every match takes the checkbox state of the first match.
                    if (supList.Count() >0  )
                    {
                        //只改动一个list的checkboxstate
                        var checkboxstate = supList.ToArray()[0].CheckboxState;
                        // Searches the whole loaded tree recursively; the callback returns true so
                        // that every node is visited.
                        foreach (EfEntityBase item in cShares)
                        {
                            LYPEntityHelpers.RecursiveCall(item, p => {
                                if (p is SharesEntity)
                                {
                                    var local = p as SharesEntity;
                                    //查找已经数据的顶级目录
                                    if (supList.
                                        Contains(local, new SharesEntity.SharesEntityIdEquality()))
                                    {
                                        // When several nodes match, each gets its checkbox state
                                        // saved and its star updated, and theGetmShares ends as
                                        // the last one visited.
                                        theGetmShares = local;
                                        //原来还是它改为叶子节点后才能保存去掉或是不选
                                        t_checkboxstateHelper2.saveCheckBoxsate(checkboxstate, theGetmShares.Id, theGetmShares.Parentnodeid);
                                        // Without a SelectModel, only the checkbox state is saved.
                                        if (this.SelectModel != null)
                                        {
                                            SharesEntity sharesEntity = theGetmShares;
                                            sharesEntity.Star = this.SelectModel.Star;
                                            // The copied star is saved only when IsOK passes;
                                            // otherwise the change stays in memory on the node.
                                            if (sharesEntity.IsOK())
                                            {
                                                sharesEntity.saveOrUpdate();
                                            }
                                            // Removes SelectModel from ObsShares, which throws if
                                            // ObsShares was never assigned.
                                            if (this.SelectModel.IsDel== true)
                                            {
                                                ObsShares.Remove(this.SelectModel);
                                            }
                                        }
                                    }
                                }
                                return true;
                            });
                        }
                    }
                    else
                    {
                          // When no entry qualifies, a blank checked SelectModel is set and an
                          // info pop-up is shown; the call still counts as success.
                          this.SelectModel = new SharesEntity() { CheckboxState = true };
                        LYPUIUtils.PopInfo("下载成功,未选择任何需要订阅/审核的任务项目", true);
                    }
                }
            }
            catch (Exception ex)
            {
                // A BusinessException's message is kept as user text with the business code; every
                // other exception is wrapped whole. Both keep the retcode obtained so far, or
                // DoUnknown if none was returned.
                if (ex is BusinessException)
                {
                    var verificetion = ex as BusinessException;
                    string msg = verificetion.Message;
                    return RetCode.Do(JyMsgUtils2.BusinessExceptionCode, msg, retcode);
                }
                return RetCode.Do(  ex, retcode);
            }
            // DownloadFun's code is returned unchanged, after the tree update when it was a
            // success.
            return retcode;
        }
      
    }
}
