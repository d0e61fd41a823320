/*
 * Saves the current output selection as a named preset into the DealconfigModel held by
 * DealconfigService, then closes the window. The caller fills ObsOutFileInfos, Adpater and
 * IsProject through their internal setters before the command runs. A single non-solution output
 * yields one PlCreModel. Otherwise up to two are built, one from the first non-PlOut entry and one
 * from the first PlOut entry, and the latter points back at the former through ReferenceSetName.
 * Save then attaches ObsOutFileInfos to the PlCreModels, and UpdateDealconfigAsync(true) is
 * requested; the chosen name stays in the static SaveName.
 */
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CodeGeneration.Properties.Langs;
using GalveLor.OLangControlLib;
using System.Windows;
using GalveLor.Worker;
using DbModels.PLModel;
using static CodeGeneration.DealconfigService.ModelHelper;

namespace CodeGeneration.ViewModels.PLMoban
{
    class SavePlModelSetWinViewModel: WindowBindBase
    {
        string _SetName;
        /// <summary>
        /// 模版存储名称
        /// </summary>
        public string SetName
        {
            get { return _SetName; }
            set { SetProperty(ref _SetName, value); }
        }

        DelegateCommand _CmdConfirm;
        /// <summary>
        /// 确定命令
        /// </summary>
        public DelegateCommand CmdConfirm
        {
            get
            {
                // CanExecuteCmdConfirm always returns true, so the button is never disabled; an
                // empty name is rejected inside ExecuteCmdConfirm instead.
                return _CmdConfirm ?? (_CmdConfirm = new DelegateCommand(ExecuteCmdConfirm, CanExecuteCmdConfirm));
            }
        }

        bool CanExecuteCmdConfirm()
        {
            return true;
        }

        ObservableCollection <DbModels.MainWinCls.PlOutFileInfo> obsOutFileInfos;

        /// <summary>
        /// 可观察生成目标信息
        /// </summary>
        public ObservableCollection<DbModels.MainWinCls.PlOutFileInfo> ObsOutFileInfos
        {
            get { return obsOutFileInfos; }
            internal set { SetProperty(ref obsOutFileInfos, value); }
        }

        DbModels.AdapterInfo adpater;
        /// <summary>
        /// 数据网关对象
        /// </summary>
        public DbModels.AdapterInfo Adpater
        {
            get { return adpater; }
            internal set { SetProperty(ref adpater, value); }
        }

        bool isProject;
        /// <summary>
        /// 是否是解决方案级
        /// </summary>
        public bool IsProject
        {
            get { return isProject; }
            internal set { SetProperty(ref isProject, value); }
        }

        void ExecuteCmdConfirm()
        {
            try
            {
                // An empty or null name shows the Gbxz notice and stores nothing; a name made only
                // of spaces passes.
                if (string.IsNullOrEmpty(SetName))
                {
                    var infowin = new NoticeWin(new NoticeWinViewModel(StringResource.Get(nameof(Lang.Gbxz))));
                    new InteractionRequest<object>().Raise(infowin);
                    return;
                }
                // Any answer but Yes leaves the configuration untouched.
                if (MessageBox.Show($"{StringResource.Get(nameof(Lang.QrBch))}{SetName}{StringResource.Get(nameof(Lang.DYMBa))}", StringResource.Get(nameof(Lang.Ts)), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    return;
                }
                // SaveName is static, so the last confirmed name stays readable by other code
                // after this window closes; before any save it holds the ZdyMb text.
                SaveName = SetName;
                // Takes the one-record path only when there is exactly one output and its
                // OutFileExt is not ".sln"; zero outputs, several outputs, or one ".sln" output go
                // to the else branch.
                if (obsOutFileInfos.Count == 1 && obsOutFileInfos.First().OutFileExt != ".sln")
                {
                    WorkerDispathcer.GetSingletTon(dt =>
                    {
                        var fi = obsOutFileInfos.First();
                        DealconfigService.GetSingleTon(dt1 =>
                        {
                            // The callback argument is cast to DealconfigModel, and the new record
                            // is appended to its PlCreModels list.
                            var co = dt1 as DealconfigModel;

                            // Falls back to a fixed placeholder text when the output has no
                            // description.
                            var des = string.IsNullOrEmpty(fi.FileDescription) ? "问题数据无描述信息" : fi.FileDescription;

                            co.PlCreModels.Add(new PlCreModel()
                            {
                                PrecreName = SaveName,
                                OutFilePath = fi.FilePath,
                                OutFileType = fi.TopProject,
                                IsOutputCs = fi.IsCs,
                                IsPl = fi.IsPlOut,
                                TabConfigName = isProject,
                                Description = des,
                                Adapter = adpater
                            });

                            // Save runs before CloseWinByOk, so the output list is attached before
                            // the OK result is reported.
                            Save();
                            CloseWinByOk();

                        }).UpdateDealconfigAsync(true);
                    });

                }
                else
                {
                    // Logs how many outputs the preset holds before the records are built.
                    LogerService.GetSingleTon(null).SaveLogers(new List<DbModels.LogerModel>()
                {
                    new DbModels.LogerModel( $"存储的模版此时的对应{nameof(ObsOutFileInfos)}的数量{ObsOutFileInfos.Count}")
                });

                    WorkerDispathcer.GetSingletTon(dt =>
                    {
                        DealconfigService.GetSingleTon(dt1 =>
                        {
                            var co = dt1 as DealconfigModel;

                            // Only the first PlOut entry and the first non-PlOut entry are used,
                            // and further entries of either kind produce no record. With no
                            // outputs both are null, nothing is added, and the window still
                            // closes.
                            var ispl = ObsOutFileInfos.FirstOrDefault(e => e.IsPlOut);
                            var fipl = ObsOutFileInfos.FirstOrDefault(e => !e.IsPlOut);

                            PlCreModel pM = null;
                            if (fipl != null)
                            {
                                var fipldes = string.IsNullOrEmpty(fipl.FileDescription) ? "问题数据无描述信息" : fipl.FileDescription;

                                // pM is kept so that the PlOut record built next can refer to it.
                                pM = new PlCreModel() { PrecreName = SaveName, OutFilePath = fipl.FilePath, OutFileType = fipl.TopProject, IsOutputCs = fipl.IsCs, IsPl = fipl.IsPlOut, TabConfigName = isProject, Description = fipldes, Adapter = adpater };
                                co.PlCreModels.Add(pM);
                            }

                            if (ispl != null)
                            {
                                var isfipldes = string.IsNullOrEmpty(ispl.FileDescription) ? "问题数据无描述信息" : ispl.FileDescription;

                                // The PlOut record gets SaveName plus a fixed suffix as its name
                                // and ".tools" appended to its path; ReferenceSetName holds pM, or
                                // null when no non-PlOut entry exists.
                                co.PlCreModels.Add(new PlCreModel() { PrecreName = SaveName + ".孪晟工厂版", OutFilePath = ispl.FilePath + ".tools", OutFileType = ispl.TopProject, IsOutputCs = ispl.IsCs, IsPl = ispl.IsPlOut, TabConfigName = isProject, Description = isfipldes, Adapter = adpater, ReferenceSetName = fipl == null ? null : pM });
                            }

                            Save();
                            CloseWinByOk();
                        }).UpdateDealconfigAsync(true);
                    });
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown directly in this method, such as from a null ObsOutFileInfos,
                // are logged by message and reported with the BcSb notice.
                LogerService.GetSingleTon(null).SaveLogers(new List<DbModels.LogerModel>()
                {
                    new DbModels.LogerModel(ex.Message)
                });
                var infowin = new NoticeWin(new NoticeWinViewModel(StringResource.Get(nameof(Lang.BcSb))));
                new InteractionRequest<object>().Raise(infowin);
            }
        }

        internal static string SaveName = StringResource.Get(nameof(Lang.ZdyMb));

        /// <summary>
        /// 加入的方案带上要输出的模板、表和目录
        /// </summary>
        void Save()
        {
            // Each entry of PlCreModels gets its own list built by ToList, so later adds or
            // removes on ObsOutFileInfos do not reach the stored lists, though the PlOutFileInfo
            // objects are shared.
            DealconfigService.GetSingleTon(dt => (dt as DealconfigModel).PlCreModels.ForEach(p => p.OutFileInfos = ObsOutFileInfos.ToList()));
        }
    }
}
