/*
 * Loads two saved lists of generation schemes, a global one and a project one, and keeps each as
 * an unfiltered list plus a visible copy that FilterSet rebuilds. Opening a scheme checks its
 * tables and templates, moves its output items into the batch plan, removes it from the global
 * list and hands the items to the template loader. Deleting a scheme or distributing one to an
 * adapter writes both stored lists at once through SaveSets. OnViewLoaded loads both lists and
 * runs the begin-generate command once while _IsViewLoaded is still false, so that first run only
 * counts; later runs call Generate. Generate walks the output plan on a worker task, moves the
 * progress counters and gathers errors, then returns to the UI thread to show an error window or a
 * summary. GetInstance wires the plan holder, the window and this view model together before the
 * window is shown.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CodeGeneration.Views;
using CodeGeneration.Views.PLMoban;

using DbModels;
using DbModels.TemplateInfos;
using Prism.Commands;
using Prism.Mvvm;
using SaveData;
using SaveData.Model;
using LYPUtils;
using Microsoft.Win32;

namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// Manages saved generation schemes, sends them to adapters and tracks template progress for
    /// the batch window.
    /// </summary>
    class PlGeneratorCodeWinViewModel : WindowBindBase
    {
        #region 加载数据区
        string filterSet;
        /// <summary>
        /// The setter raises no change notice for the filter itself; only the two rebuilt list
        /// properties notify.
        /// </summary>
        public string FilterSet
        {
            get { return filterSet; }
            set
            {
                filterSet = value;
                // Each filter change rebuilds both visible lists from the unfiltered originals, so
                // filtering never loses saved items.
                InitObses(value);
            }
        }
        /// <summary>
        /// Full global scheme list, stored under SaveName; it is the source for filtering and for
        /// what SaveSets writes.
        /// </summary>
        private List<DicsModel> _orgobsModels;
        private void InitData()
        {

            // A missing or unreadable saved list gives an empty list instead of null.
            _orgobsModels = LYPSerializerTools.DeXmlSerializerBase64<List<DicsModel>>(SaveName) ??
                            new List<DicsModel>();
            // The visible list starts unfiltered, even if FilterSet already holds text, until the
            // filter is set again.
            ObsModels = new ObservableCollection<DicsModel>(_orgobsModels);

        }

        /// <summary>
        /// Precondition: InitData and InitProjectData must both have run, since this enumerates
        /// both original lists.
        /// </summary>
        private void InitObses(string value)
        {
            // An empty filter shows everything; a null model name is matched as empty text.
            ObsModels = new ObservableCollection<DicsModel>(_orgobsModels.Where(item => string.IsNullOrEmpty(value) || (item.ModelName ?? "").Contains(value)));
            // Contains is an ordinal, case-sensitive match, so the filter "Ord" keeps "Orders" but
            // "ord" does not.
            ObsProjectModels = new ObservableCollection<DicsModel>(_orgObsProjectModels.Where(item => string.IsNullOrEmpty(value) || (item.ModelName ?? "").Contains(value)));
        }

        /// <summary>
        /// Full project scheme list, stored under LYPGlodalConfig.SaveKey; ExecuteCmdSelectFb
        /// appends to it.
        /// </summary>
        private List<DicsModel> _orgObsProjectModels;
        public ObservableCollection<DicsModel> ObsModels
        {
            get { return obsModels; }
            set { obsModels = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Each reload replaces both the original and the visible list from storage, so any active
        /// filter is dropped.
        /// </summary>
        private void InitProjectData()
        {
            _orgObsProjectModels = LYPSerializerTools.DeXmlSerializerBase64<List<DicsModel>>(LYPGlodalConfig.SaveKey) ??
                                 new List<DicsModel>();

            ObsProjectModels = new ObservableCollection<DicsModel>(_orgObsProjectModels);
        }

        private ObservableCollection<DicsModel> obsModels;

        public ObservableCollection<DicsModel> ObsProjectModels
        {
            get { return obsProjectModels; }
            set { obsProjectModels = value; RaisePropertyChanged(); }
        }

        private ObservableCollection<DicsModel> obsProjectModels;


        public DelegateCommand<DicsModel> CmdDelete
        {
            get { return _CmdDelete = _CmdDelete ?? new DelegateCommand<DicsModel>(ExecuteCmdDelete); }
        }

        void ExecuteCmdDelete(DicsModel dicsModel)
        {
            // Removal takes the scheme from the visible and the full list; all schemes are written
            // on close.
            Remove(dicsModel);
        }

        /// <summary>
        /// Only the global lists are changed here, never the project list; removing a scheme that
        /// is not present still triggers a full save.
        /// </summary>
        private void Remove(DicsModel dicsModel)
        {
            ObsModels.Remove(dicsModel);
            _orgobsModels.Remove(dicsModel);
            SaveSets();
           
        }

        DelegateCommand<DicsModel> _CmdDelete;

        public DelegateCommand<DicsModel> CmdOpen
        {
            get { return _CmdOpen = _CmdOpen ?? new DelegateCommand<DicsModel>(ExecuteCmdOpen); }
        }

        void ExecuteCmdOpen(DicsModel dicsModel)
        {
            // Tables used by the scheme are checked before the scheme is removed and reopened.
            ObsTableAndViews.Where(item => (dicsModel.TableGenCode ?? "").Split(',').Contains(item.TableGenCode)).ToList().ForEach(item => { item.IsChecked = true; });
            // 方案的模板和输出目录载入批量生成
            DicsModel = dicsModel;
            SavePlOutData.ObsOutFileInfos = dicsModel.PlOutFileInfos;
            // The output directory comes from the first output item; with an empty plan the
            // previous directory is kept.
            SavePlOutData.OutDir = SavePlOutData.ObsOutFileInfos.FirstOrDefault()?.OutDir ?? SavePlOutData.OutDir;
            // A template is checked exactly when some output item's FilePath equals its full name,
            // so templates outside the scheme become unchecked.
            ObsFiles.ToList().ForEach(item => item.IsChecked = SavePlOutData.ObsOutFileInfos.Any(o => o.FilePath == item.GetFullName));

            // The scheme leaves the global list and storage here, so it survives only if it is
            // saved again after reloading.
            Remove(dicsModel);
            OpenPlMobanWin(dicsModel.PlOutFileInfos);

        }
        DelegateCommand<DicsModel> _CmdOpen;
        #region 保存当前设置

        public DelegateCommand CmdSaveSet
        {
            get { return _CmdSaveSet = _CmdSaveSet ?? new DelegateCommand(ExecuteCmdSaveSet); }
        }

        void ExecuteCmdSaveSet()
        {
            SavePlModelSetWin savePlModelSetWin = new SavePlModelSetWin();
            // ViewFromView becomes the owner, so the save dialog belongs to this window.
            savePlModelSetWin.Owner = this.ViewFromView;
            // Focus is requested before ShowDialog so typing can start in the name box.
            savePlModelSetWin.txtSetName.Focus();
            // 保存当前选择的模板、表和输出目录
            SavePlOutData.InitFileInfos();
            // InitFileInfos rebuilds the plan from the current selection; with no output directory
            // there is nothing to save and no dialog appears.
            if (SavePlOutData.OutDir == null)
            {
                return;
            }
            savePlModelSetWin.ViewModel.ObsOutFileInfos = SavePlOutData.ObsOutFileInfos;
            savePlModelSetWin.ViewModel.Adpater = Adpater;
            if (savePlModelSetWin.ShowDialog() == true)
            {
                // After a confirmed save both lists are reloaded from storage, so the new scheme
                // shows and the filter is cleared.
                InitData();
                InitProjectData();
            }
        }

        DelegateCommand _CmdSaveSet;


        /// <summary>
        /// Last opened scheme; ExecuteCmdSelectFb refuses to distribute while it is null.
        /// </summary>
        DicsModel _dicsModel;
        protected override void OnViewLoaded()
        {
            // Both lists must be loaded before generation starts, because the later comparison on
            // close expects the originals to be set.
            InitData();
            InitProjectData();
            WindowState = WindowState.Normal; WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // _IsViewLoaded is still false here, so this run only sets the counters; setting the
            // flag next makes later runs generate.
            CmdBegenGenarete.Execute();
            _IsViewLoaded = true;
        }
        #endregion


        private SaveData.Model.DicsModel DicsModel
        {
            get { return _dicsModel; }
            set { _dicsModel = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Both lists are written again only when SaveSets ran during this window; otherwise
        /// storage is left alone.
        /// </summary>
        protected override void OnViewClosing()
        {
            // 删除或加入过方案时保存全部方案（不只是过滤后看到的）
            if (_IsSetsChanged)
            {
                //原来数据不相等，保存最新的数据
                LYPXMLHandler.SaveEntitySerializableByXmlBase64(_orgobsModels, SaveName);
                LYPXMLHandler.SaveEntitySerializableByXmlBase64(_orgObsProjectModels, LYPGlodalConfig.SaveKey);
            }
        }

        #endregion

        public SavePlOutData SavePlOutData
        {
            get { return _SavePlOutData; }
            set { _SavePlOutData = value; RaisePropertyChanged(); }
        }
        public DatabaseInfo CurrentDbTreebase
        {
            get { return _CurrentDbTreebase; }
            set { _CurrentDbTreebase = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Static, so every instance of this window reads and writes the same global store.
        /// </summary>
        private static string SaveName = $"{LYPGlodalConfig.SPP_AppName}全局保存";
        private SavePlOutData _SavePlOutData;
        private DatabaseInfo _CurrentDbTreebase;

        #region 表  视图区

        public ObservableCollection<FileInfomation> ObsFiles
        {
            get { return obsFiles; }
            set { obsFiles = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Precondition: CurrentDbTreebase must be non-null, which AfterShow checks before calling.
        /// </summary>
        private void InitObsTableAndViews()
        {
            // With no tree items the previous table list is kept.
            if (!CurrentDbTreebase.ItemSource.Any()) return;
            ObsTableAndViews = CurrentDbTreebase.CurrentTables;
        }

        private ObservableCollection<FileInfomation> obsFiles;
        private IEnumerable<TableInfo> _ObsTables;
        private string _txtFilter;
        private FileInfomation fileInfomation;

        public IEnumerable<TableInfo> ObsTableAndViews
        {
            get { return _ObsTables; }
            set { _ObsTables = value; RaisePropertyChanged(); }
        }

        public string FilterTextField
        {
            get { return _txtFilter; }
            set { _txtFilter = value; RaisePropertyChanged(); }
        }

        #endregion


        #region 模板生成区
        public FileInfomation FileInfomation
        {
            get { return fileInfomation; }
            set { fileInfomation = value; RaisePropertyChanged(); }
        }
        private bool _IsGenerating;
        /// <summary>
        /// No change notice is raised; the flag only stops Generate from starting a second run
        /// while one is active.
        /// </summary>
        public bool IsGenerating
        {
            get { return _IsGenerating; }
            set
            {
                _IsGenerating = value;
            }
        }
        #region 分发通道

        public DelegateCommand CmdBrowseDir
        {
            get { return _CmdBrowseDir = _CmdBrowseDir ?? new DelegateCommand(ExecuteCmdBrowseDir); }
        }

        /// <summary>
        /// A file must be picked first, then the adapter dialog confirmed; cancelling either step
        /// sends nothing.
        /// </summary>
        void ExecuteCmdBrowseDir()
        {
            CmdAdapterList comdAdapterList = new CmdAdapterList();
            // The adapters of every project scheme are offered in the picker.
            comdAdapterList.SetAdapters(MainWindow.DbConnConfig.Db.ObsCons.ToList(), false, false);
            // CheckFileExists restricts the choice to a file that already exists.
            var fileDialog = new OpenFileDialog() { CheckFileExists = true, };
            if (fileDialog.ShowDialog().GetValueOrDefault())
            {
                comdAdapterList.OutPath = fileDialog.FileName;
                comdAdapterList.Owner = this.ViewFromView;
                comdAdapterList.ShowDialog();
                if (true == comdAdapterList.DialogResult)
                {
                    // Results come back in two shapes, plain states or states carrying saved
                    // output data, and both give their messages to one summary.
                    var actionResults = CmdHerlperTools.SendParams(comdAdapterList.ObsAdapterInfos, null, null, null, null, null, ObsFiles.ToList(), ObsProjectModels.ToList(), CurrentDbTreebase.TypeMaps, comdAdapterList.OutPath, null);
                    // Messages are joined with no separator between them.
                    var msg = "";
                    foreach (var item in actionResults.ToList())
                    {
                        // Each result is matched against the two boxed KeyValuePair shapes; an
                        // item of any other shape adds nothing to the message.
                        if (item is KeyValuePair<AdapterInfo, List<SuccessState>>)
                        {
                            foreach (var i in ((KeyValuePair<AdapterInfo, List<SuccessState>>)item).Value)
                            {
                                msg += i.Message;
                            }
                        }
                        else if (item is KeyValuePair<AdapterInfo, List<SuccessState<SavePlOutData>>>)
                        {
                            foreach (var i in ((KeyValuePair<AdapterInfo, List<SuccessState<SavePlOutData>>>)item).Value)
                            {
                                msg += i.Message;
                            }
                        }
                    }
                    LYPDialog.ShowMsg(msg);
                    // The project list is reloaded from storage after sending, which also resets
                    // it to unfiltered.
                    InitProjectData();
                }
            }
        }

        DelegateCommand _CmdBrowseDir;

        #endregion

        #region 模板生成进度
        /// <summary>
        /// FileNum is the expected number of output files and CurrentFileNum the number written so
        /// far; the window shows them as progress.
        /// </summary>
        public int FileNum
        {
            get { return fileNum; }
            set { fileNum = value; RaisePropertyChanged(); }
        }
        private int fileNum;
        public int CurrentFileNum
        {
            get { return currentFileNum; }
            set { currentFileNum = value; RaisePropertyChanged(); }
        }
        private int currentFileNum;
        /// <summary>
        /// TemplateNum is the number of templates or plan items in the run and CurrentTemplateNum
        /// the one being processed.
        /// </summary>
        public int TemplateNum
        {
            get { return templateNum; }
            set { templateNum = value; RaisePropertyChanged(); }
        }
        private int templateNum;

        public string RenderFile
        {
            get { return _RenderFile; }
            set { _RenderFile = value; RaisePropertyChanged(); }
        }
        private string _RenderFile;

        public int CurrentTemplateNum
        {
            get { return currentTemplateNum; }
            set { currentTemplateNum = value; RaisePropertyChanged(); }
        }
        private int currentTemplateNum;
        #endregion


        public DelegateCommand CmdBegenGenarete
        {
            get
            {
                return _CmdBegenGenarete = _CmdBegenGenarete ??
                                           new DelegateCommand(ExecuteCmdBegenGenarete, CanExecuteCmdBegenGenarete);
            }
        }

        private FileInfomation currentFileInfomation;

        public FileInfomation CurrentFileInfomation
        {
            get { return currentFileInfomation; }
            internal set { currentFileInfomation = value; RaisePropertyChanged(); }
        }

        void ExecuteCmdBegenGenarete()
        {
            // Example: 2 templates over 3 and 4 tables gives TemplateNum 2 and FileNum 7; both
            // counters restart at 0.
            TemplateNum = ObsFiles.Count;
            // Every template's Tables must be non-null for this sum; before Generate assigns them,
            // it counts whatever tables the templates already hold.
            FileNum = ObsFiles.Sum(item => item.Tables.Count());
            CurrentFileNum = 0;
            CurrentTemplateNum = 0;
            // 打开窗口时只计数，之后按输出计划生成
            if (_IsViewLoaded)
            {
                Generate();
            }
        }

        private bool CanExecuteCmdBegenGenarete()
        {

            return true;

        }
        DelegateCommand _CmdBegenGenarete;
        #endregion

        public DbModels.AdapterInfo Adpater
        {
            get { return _Adpater; }
            set { _Adpater = value; RaisePropertyChanged(); }
        }
        private DbModels.AdapterInfo _Adpater;
        /// <summary>
        /// Set only while the template loader call runs, to refuse a second concurrent open.
        /// </summary>
        internal bool IsOpenMoban = false;

        private void OpenPlMobanWin(ObservableCollection<DbModels.MainWinCls.PlOutFileInfo> plOutFileInfos)
        {
            // Guards against opening the manual template loader twice at once.
            if (IsOpenMoban) { LYPDialog.ShowMsg("当前手动载入模板功能已经打开过了!"); return; }
            // The output items are sent before the flag is set; the flag is then held only for the
            // FromTime call and cleared right after it.
            ActionResult actionResult = CmdHerlperTools.SendParams(plOutFileInfos);
            IsOpenMoban = true;
            actionResult.FromTime<OutConnectionWinViewModel>("模板载入完成,请重新生成代码!");
            IsOpenMoban = false;
        }

        #region 快应功能
        public DelegateCommand CmdSelectAll
        {
            get { return _CmdSelectAll = _CmdSelectAll ?? new DelegateCommand(ExecuteCmdSelectAll); }

        }

        void ExecuteCmdSelectAll()
        {
            SetCallBack(item => item.IsChecked = true);
        }

        DelegateCommand _CmdSelectAll;

        public DelegateCommand CmdSelectNone
        {
            get { return _CmdSelectNone = _CmdSelectNone ?? new DelegateCommand(ExecuteCmdSelectNone); }

        }

        private void ExecuteCmdSelectNone()
        {
            SetCallBack(item => item.IsChecked = false);
        }

        DelegateCommand _CmdSelectNone;

        public DelegateCommand CmdSelectInverse
        {
            get { return _CmdSelectInverse = _CmdSelectInverse ?? new DelegateCommand(ExecuteCmdSelectInverse); }

        }

        private void ExecuteCmdSelectInverse()
        {
            // Each node is flipped on its own, so a checked parent with an unchecked child ends as
            // an unchecked parent with a checked child.
            SetCallBack(item => item.IsChecked = !item.IsChecked);
        }

        DelegateCommand _CmdSelectInverse;
        public DelegateCommand CmdSelectFb
        {
            get { return _CmdSelectFb = _CmdSelectFb ?? new DelegateCommand(ExecuteCmdSelectFb); }
        }

        void ExecuteCmdSelectFb()
        {
            if (DicsModel == null) { LYPDialog.ShowMsg("模板未保存或者未读入!"); return; }
            // A scheme name may appear once per adapter; a duplicate is refused instead of
            // replaced.
            if (ObsProjectModels.Any(item => item.AdapterInfo == Adpater && item.ModelName == DicsModel.ModelName))
            {
                LYPDialog.ShowMsg($"当前通道{Adpater.IdentifyName}下已经存在模板名称:{DicsModel.ModelName}相同的方案,请先删除重复方案,再进行分发");
                return;
            }
            else
            {
                // The scheme is added to the visible and the full project list, so it shows even
                // when it does not match the filter, until the filter changes.
                ObsProjectModels.Add(DicsModel);
                _orgObsProjectModels.Add(DicsModel);
                SaveSets();
            }
        }

        DelegateCommand _CmdSelectFb;

        /// <summary>
        /// Applies the action to every node below each root, so checking reaches nested tables and
        /// views.
        /// </summary>
        private void SetCallBack(Action<CanCheckTreeBase> callback)
        {
            // Precondition: CurrentDbTreebase must be set; the root list is copied before the
            // walk.
            CurrentDbTreebase.ItemSource.ToList().ForEach(item =>
            {
                // The first lambda ignores its first argument and returns each node's children,
                // which is how the walk descends.
                item.RecursionInvoke((al, nextItem) => nextItem.ItemSource, callback);
            });
        }
        #endregion

        #region 打开窗口与生成
        /// <summary>
        /// Stays false until OnViewLoaded finishes, which is what makes the first begin-generate
        /// run count only.
        /// </summary>
        bool _IsViewLoaded;

        /// <summary>
        /// 删除或加入过方案
        /// </summary>
        bool _IsSetsChanged;

        /// <summary>
        /// 删除或加入方案后立即保存全部方案，之后保存的方案从这里接着加
        /// </summary>
        void SaveSets()
        {
            // The flag is set before writing, so closing the window writes both lists again.
            _IsSetsChanged = true;
            LYPXMLHandler.SaveEntitySerializableByXmlBase64(_orgobsModels, SaveName);
            LYPXMLHandler.SaveEntitySerializableByXmlBase64(_orgObsProjectModels, LYPGlodalConfig.SaveKey);
        }

        /// <summary>
        /// 新建批量生成窗口和它的视图模型
        /// </summary>
        internal static PlGeneratorCodeWinViewModel GetInstance()
        {
            var viewModel = new PlGeneratorCodeWinViewModel();
            // The plan holder gets its back reference before the window exists, because
            // InitFileInfos runs against it during load.
            viewModel.SavePlOutData = new SavePlOutData { ViewModel = viewModel };
            viewModel.Win = new PlGeneratorCodeWin();
            // SetView must come after Win is assigned so the view model is bound to this window.
            viewModel.SetView(viewModel.Win);
            return viewModel;
        }

        /// <summary>
        /// 批量生成窗口
        /// </summary>
        internal PlGeneratorCodeWin Win { get; private set; }

        /// <summary>
        /// 连接名称
        /// </summary>
        public string ConnetionName { get; set; }

        /// <summary>
        /// 数据库和选中的节点，如 Shop.Orders
        /// </summary>
        public string DbName { get; set; }

        /// <summary>
        /// 打开的设置完成后：列出表和视图
        /// </summary>
        internal void AfterShow()
        {
            // Without a database tree the table list keeps its previous value.
            if (CurrentDbTreebase != null)
            {
                InitObsTableAndViews();
            }
        }

        /// <summary>
        /// 模板树的顶层节点
        /// </summary>
        public IEnumerable<FileInfomation> ObsFileChildInfos
        {
            // A null template list gives an empty sequence; top-level templates are those with no
            // ParentItem, re-evaluated on every read.
            get { return (ObsFiles ?? new ObservableCollection<FileInfomation>()).Where(f => f.ParentItem == null); }
        }

        /// <summary>
        /// 可选的模板
        /// </summary>
        public ObservableCollection<FileInfomation> ObsFileInfos
        {
            // Returns the same collection as ObsFiles, not a copy.
            get { return ObsFiles; }
        }

        /// <summary>
        /// 用连接的全部表，否则用勾选的表
        /// </summary>
        public bool EnableCustomTables { get; set; }

        /// <summary>
        /// 连接
        /// </summary>
        public DbModels.AdapterInfo Adapter
        {
            // Adapter and AdapterInfo both return Adpater, so they always agree.
            get { return Adpater; }
        }

        /// <summary>
        /// 连接
        /// </summary>
        public DbModels.AdapterInfo AdapterInfo
        {
            get { return Adpater; }
        }

        /// <summary>
        /// 连接所读的数据库
        /// </summary>
        public DbInfoBase Db
        {
            // Null when no adapter is chosen.
            get { return Adpater?.DbInfoBase; }
        }

        /// <summary>
        /// 尝试设置连接的字符集（MySQL 为 utf8mb4），返回是否设置
        /// </summary>
        internal bool TryAutoSetDbAligement(DbInfoBase db)
        {
            // Non-MySQL connections return false without opening anything.
            if (db.GetConnecionInfo().DbTypes != DbTypes.Mysql)
            {
                return false;
            }
            // SET NAMES applies to this connection's session, which is disposed at the end of the
            // block; errors from Open or the command reach the caller.
            using (var connection = dotNetDbHelper.DapperbExtend.GetConnection(db))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SET NAMES utf8mb4";
                    command.ExecuteNonQuery();
                }
            }
            return true;
        }

        /// <summary>
        /// 生成出错的模板和表
        /// </summary>
        public ObservableCollection<Servers.Cls.GeneratorError> ObsGenerateInfos { get; } = new ObservableCollection<Servers.Cls.GeneratorError>();

        /// <summary>
        /// 按输出计划生成：每个勾选的模板为每个表写一个文件，进度随之变化，错误列在错误窗口
        /// </summary>
        void Generate()
        {
            SavePlOutData.InitFileInfos();
            // A second call while a run is active returns here without touching the plan or
            // counters.
            if (SavePlOutData.OutDir == null || IsGenerating)
            {
                return;
            }
            // Only checked tables are used; a null table list gives an empty list instead of
            // throwing.
            var tables = ObsTableAndViews?.Where(t => t.IsChecked).ToList() ?? new List<TableInfo>();
            foreach (var item in ObsFiles)
            {
                // Example: with 3 checked tables, a checked file template gets all 3, while an
                // unchecked template or a folder gets none.
                item.Tables = item.IsChecked && item.Type == LYPUtils.FileType.File ? tables : new List<TableInfo>();
            }
            var plan = SavePlOutData.ObsOutFileInfos.ToList();
            // The counts are recomputed from the plan, overriding the begin command's;
            // CurrentFileNum and CurrentTemplateNum are not reset here but by that command before
            // it calls Generate.
            TemplateNum = plan.Count;
            FileNum = plan.Sum(p => p.GetTables().Count);
            ObsGenerateInfos.Clear();
            // Set before the task starts, so any call arriving during the run returns early.
            IsGenerating = true;
            // Errors gather in a plain list on the worker and reach the observable collection only
            // on the UI thread.
            var errors = new List<Servers.Cls.GeneratorError>();
            System.Threading.Tasks.Task.Run(() =>
            {
                foreach (var plOutFile in plan)
                {
                    CurrentTemplateNum++;
                    RenderFile = plOutFile.FilePath;
                    // The first callback runs once per written file, moving the file counter and
                    // the shown file name.
                    plOutFile.Generate((table, file) => { CurrentFileNum++; RenderFile = file; }, (table, ex) =>
                    {
                        // Example: an error with no table is an output error; one whose type name
                        // contains "Compilation" is a compile error; anything else is a generate
                        // error.
                        errors.Add(new Servers.Cls.GeneratorError
                        {
                            FileInfomation = plOutFile.FileInfomation,
                            ErrorType = table == null ? Servers.Cls.ErrorTypes.Output : ex.GetType().Name.Contains("Compilation") ? Servers.Cls.ErrorTypes.Compile : Servers.Cls.ErrorTypes.Generate,
                            Text = ex.Message,
                            TableInfo = table
                        });
                    });
                }
            }).ContinueWith(t => Dispatcher.Invoke(() =>
            {
                // The flag is cleared first, so a new run can start even after a failed one.
                IsGenerating = false;
                if (t.IsFaulted)
                {
                    // A faulted run still goes on to list any errors gathered before the failure.
                    LYPDialog.ShowMsg("生成失败：" + t.Exception.GetBaseException().Message);
                }
                errors.ForEach(ObsGenerateInfos.Add);
                if (ObsGenerateInfos.Count > 0)
                {
                    // The error window is modal and receives this collection itself.
                    var errorWin = new PlGeneratorErrorWin { Owner = ViewFromView };
                    errorWin.ViewModel.ObsGenerateInfos = ObsGenerateInfos;
                    errorWin.ShowDialog();
                }
                else
                {
                    // The count shown is the number of files actually reported as written, not the
                    // planned FileNum.
                    LYPDialog.ShowMsg($"生成完成：{CurrentFileNum} 个文件，输出到 {SavePlOutData.OutDir}");
                }
            }));
        }
        #endregion
    }
}
