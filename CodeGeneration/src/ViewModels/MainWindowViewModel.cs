/*
 * Drives the main window through two trees. The connection tree is bound to
 * SaveInfoMation.DbInfoBases, and its selected node decides what the dgMain grid shows and which
 * database code generation targets. The template tree is rooted at RootDir, and its nodes are
 * turned into ObsFiles for checking and generation. Controls such as treeViewConns, treeViewFiles,
 * the menus and DockingManager are plain properties the view assigns, so they must be set before
 * OnViewLoaded restores the layout, binds the trees and rebuilds the menus. Commands are Prism
 * DelegateCommands created on first read and cached in their backing fields, and state is
 * persisted through SaveInfoMation and UserSetting.Instance, including the layout in
 * OnViewClosing.
 */
using CodeGeneration.Views;
using CodeGeneration.Models;
using CodeGeneration.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CodeGeneration.ViewModels;
using CodeGeneration.ViewModels.Yun;
using DbModels;
using LYPrism;
using Prism.Commands;
using CodeGeneration.UserControls;
using System.Xml.Linq;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using LmdFileTreeViewer;
using Prism.Regions;
using LYPUtilsExtends;
using LYPUtils;
using CodeGeneration.Views.Yun;
using Xceed.Wpf.AvalonDock;
using System.Windows.Controls.Primitives;
using DbTables;
using GalveLor;
using GalveLor.RetModels;
using DbModels.TemplateInfos;
using CodeGeneration.Views.Helper;
using CodeGeneration.Views.Maps;
using CodeGeneration.ViewModels.Maps;

namespace CodeGeneration.ViewModels
{
    using PlTabDbInfo = DbModels.NoneDbInfo;

    /// <summary>
    /// OnViewLoaded and OnViewClosing of BindBusyWinViewModel are overridden near the end to load
    /// and save state. Until the view has assigned the control properties below, nearly every
    /// method here would fail on a null control.
    /// </summary>
    class MainWindowViewModel : BindBusyWinViewModel
    {
        /// <summary>
        /// Holds one instance per connector type. It is filled on the first InitMenu call and
        /// reused afterwards. Each entry is a prototype: ExecuteCmdAddConn receives it as the
        /// command parameter and clones it, so the add path never stores the prototype itself in
        /// the saved connection list.
        /// </summary>
        List<DbInfoBase> LisAllHasDbInfoBases { get; set; }

        /// <summary>
        /// Scans the assemblies referenced by this executable's own assembly, so connector types
        /// are found only in assemblies that this one references directly.
        /// </summary>
        void InitConnectionMenu()
        {
            var asm = Assembly.GetExecutingAssembly();
            InitMenu(asm);
        }

        /// <summary>
        /// Rebuilds the open-connector menu from the saved connections. The expand and collapse
        /// items are enabled only while at least one connection exists. Call it after every change
        /// to SaveInfoMation.DbInfoBases so the menu matches the list.
        /// </summary>
        void InitMenuConnectorAndExpandAll()
        {
            MIConnectors.Header = "打开设置的连接器";
            MIConnectors.RemoveAll();
            miCollapseAll.IsEnabled = SaveInfoMation.DbInfoBases.Count > 0;
            miExpandAll.IsEnabled = SaveInfoMation.DbInfoBases.Count > 0;
            foreach (var item in SaveInfoMation.DbInfoBases)
            {
                var mitem = GetMenuItem(item);
                // GetMenuItem attaches CmdAddConn to most connector types. Clearing it here keeps
                // a click from also starting the add-connection dialog, so the item only opens the
                // existing connection.
                mitem.Command = null;
                // The handler captures the foreach variable, and each iteration has its own copy,
                // so every item opens its own connection.
                mitem.Click += (s, e) => OpenDb(item);
                MIConnectors.AddChild(mitem);
            }
        }

        /// <summary>
        /// Rebuilds the add-connection submenu. asm matters only on the first call; later calls
        /// reuse the cached list whatever assembly is passed.
        /// </summary>
        void InitMenu(Assembly asm)
        {
            // The handler list is built only once and then cached. It holds one instance of each
            // type whose direct base is DbInfoBase, from the database parts the program references. Types that derive through an intermediate
            // class are not listed. Each listed type needs a public parameterless constructor for
            // Activator.CreateInstance.
            if (LisAllHasDbInfoBases == null)
                LisAllHasDbInfoBases = asm.GetReferencedAssemblies().Select(Assembly.Load).Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(DbInfoBase).Assembly.GetName().Name)).SelectMany(a => a.GetTypes()).Where(s => s.BaseType == typeof(DbInfoBase)).Select(s => Activator.CreateInstance(s) as DbInfoBase).ToList();
            miAddConnection.Header = "添加新的连接器";
            miAddConnection.RemoveAll();
            // One entry per cached connector type, each carrying its prototype as the command
            // parameter.
            foreach (var item in LisAllHasDbInfoBases)
            {
                var mitem = GetMenuItem(item);
                miAddConnection.AddChild(mitem);
            }
        }

        /// <summary>
        /// The NoneDbInfo type, aliased here as PlTabDbInfo, gets only a header and an icon, so
        /// clicking it runs no command. Every other connector type runs CmdAddConn with itself as
        /// the parameter.
        /// </summary>
        MenuItem GetMenuItem(DbInfoBase dbInfo)
        {
            MenuItem mitem = null;
            if (dbInfo is PlTabDbInfo)
            {
                mitem = new MenuItem()
                {
                    Header = dbInfo.Name,
                    Icon = dbInfo.Icon
                };
            }
            else
            {
                mitem = new MenuItem()
                {
                    Command = this.CmdAddConn,
                    CommandParameter = dbInfo,
                    Header = dbInfo.Name,
                    Icon = dbInfo.Icon
                };
            }
            return mitem;
        }

        /// <summary>
        /// 添加链接，各种
        /// </summary>
        DelegateCommand<DbInfoBase> cmdAddConn;

        /// <summary>
        /// 添加链接，各种
        /// </summary>
        public DelegateCommand<DbInfoBase> CmdAddConn =>
            cmdAddConn ?? (cmdAddConn = new DelegateCommand<DbInfoBase>(ExecuteCmdAddConn));

        /// <summary>
        /// 添加链接，各种
        /// </summary>
        void ExecuteCmdAddConn(DbInfoBase parameter)
        {
            try
            {
                // ConnManagerWin is shared through GetInstance, so its view model flags are set
                // again on every use. IsModify false marks adding rather than editing, and cloud
                // options are disabled while no user is logged in.
                var win = ConnManagerWin.GetInstance();
                var viewmodel = win.DataContext as ConnManagerWinViewModel;
                viewmodel.IsModify = false;
                viewmodel.IsEdit = true;
                viewmodel.IsYunDisable = LYPrism.VipHelper.User == null;
                // The dialog edits the clone, not the prototype held in LisAllHasDbInfoBases.
                var dbinfo = parameter.Clone();
                viewmodel.CurrentMenuItemInfo = dbinfo;
                var ret = win.ShowD(dbinfo);
                // Only a true result saves. The clone is appended, its database data is read, the
                // list is serialized, and then both menus and the connection tree are rebuilt from
                // the updated list. A false or null result leaves everything as it was.
                if (ret == true)
                {
                    SaveInfoMation.DbInfoBases.Add(dbinfo);
                    dbinfo.GetDbData();
                    SaveInfoMation.DoSer();
                    this.InitMenu(Assembly.GetExecutingAssembly());

                    // The tree is emptied and rebound to the whole list rather than patched, and
                    // then the item returned by GetItem is expanded.
                    this.treeViewConns.RemoveAll();
                    this.treeViewConns.BindingItems(SaveInfoMation.DbInfoBases);
                    this.InitMenuConnectorAndExpandAll();
                    this.treeViewConns.GetItem().IsExpanded = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog, the data read or the save is shown as an error
                // message and is not rethrown.
                MsgBox.Error(ex.Message);
            }
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        DelegateCommand cmdOutConnection;

        /// <summary>
        /// 断开连接
        /// </summary>
        public DelegateCommand CmdOutConnection =>
            cmdOutConnection ?? (cmdOutConnection = new DelegateCommand(ExecuteCmdOutConnection, CanExecuteCmdOutConnection));

        /// <summary>
        /// 断开连接
        /// </summary>
        bool CanExecuteCmdOutConnection()
        {
            return true;
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        void ExecuteCmdOutConnection()
        {
            // Exports the saved connections. The export window gets SaveInfoMation.ObsCons, and a
            // file is written only when the dialog returns true and a non-empty path was chosen.
            var win = new OutConnectionWin();
            var viewModel = win.DataContext as OutConnectionWinViewModel;
            viewModel.ObsCons = SaveInfoMation.ObsCons;
            if (win.ShowD() == true && !string.IsNullOrEmpty(viewModel.OutPath))
            {
                SaveInfoMation.SaveToFile(viewModel.OutPath);
                MsgBox.Info("已导出到" + viewModel.OutPath);
            }
        }

        /// <summary>
        /// 连接
        /// </summary>
        DelegateCommand cmdInConnection;

        /// <summary>
        /// 连接
        /// </summary>
        public DelegateCommand CmdInConnection =>
            cmdInConnection ?? (cmdInConnection = new DelegateCommand(ExecuteCmdInConnection));

        /// <summary>
        /// A failed import is reported, but the connector menu is rebuilt either way, because the
        /// rebuild runs after the try/catch.
        /// </summary>
        void ExecuteCmdInConnection()
        {
            try
            {
                SaveInfoMation.Import();
            }
            catch (Exception ex)
            {
                MsgBox.Error("导入失败：" + ex.Message);
            }
            InitMenuConnectorAndExpandAll();
        }

        /// <summary>
        /// 删除连接
        /// </summary>
        DelegateCommand cmdDeleteConn;

        /// <summary>
        /// 删除连接
        /// </summary>
        public DelegateCommand CmdDeleteConn =>
            cmdDeleteConn ?? (cmdDeleteConn = new DelegateCommand(ExecuteCmdDeleteConn));

        /// <summary>
        /// Works on the connection that owns the selected node. A null selection, or any answer
        /// other than true, returns at once. On confirmation the connection leaves the in-memory
        /// list, its adapter leaves ObsCons, the stored record is removed through
        /// SaveConnInfo.DeleteConn, and the menu is rebuilt.
        /// </summary>
        void ExecuteCmdDeleteConn()
        {
            var dbInfo = GetSelectDbInfo();
            if (dbInfo == null || MsgBox.Question($"确定删除连接{dbInfo.Name}么？") != true)
                return;
            SaveInfoMation.DbInfoBases.Remove(dbInfo);
            SaveInfoMation.ObsCons.Remove(dbInfo.AdapterInfoMation);
            SaveConnInfo.DeleteConn(dbInfo.AdapterInfoMation);
            InitMenuConnectorAndExpandAll();
        }

        /// <summary>
        /// 修改连接
        /// </summary>
        DelegateCommand cmdModifyConn;

        /// <summary>
        /// 修改连接
        /// </summary>
        public DelegateCommand CmdModifyConn =>
            cmdModifyConn ?? (cmdModifyConn = new DelegateCommand(ExecuteCmdModifyConn));

        /// <summary>
        /// Edits the selected connection in place. Unlike adding, the live object goes to the
        /// dialog and IsModify is true. On a true result only serialization and the menu rebuild
        /// follow; the tree is not rebound because it still holds the same object.
        /// </summary>
        void ExecuteCmdModifyConn()
        {
            var dbInfo = GetSelectDbInfo();
            if (dbInfo == null)
                return;
            var win = ConnManagerWin.GetInstance();
            var viewmodel = win.DataContext as ConnManagerWinViewModel;
            viewmodel.IsModify = true;
            viewmodel.IsEdit = true;
            viewmodel.IsYunDisable = LYPrism.VipHelper.User == null;
            viewmodel.CurrentMenuItemInfo = dbInfo;
            if (win.ShowD(dbInfo) == true)
            {
                SaveInfoMation.DoSer();
                InitMenuConnectorAndExpandAll();
            }
        }

        /// <summary>
        /// 连接树中选中节点所属的连接
        /// </summary>
        DbInfoBase GetSelectDbInfo()
        {
            // A selection that is not a TreeBase, or no selection, gives null.
            return (FindTreeSelectd() as TreeBase)?.GetSuperTree<DbInfoBase>();
        }

        /// <summary>
        /// 打开连接：读取它的数据库
        /// </summary>
        void OpenDb(DbInfoBase dbInfo)
        {
            // The node is expanded before the read, so it opens even when reading fails. The
            // adapter is marked opened only when GetDbData reports success.
            if (dbInfo == null)
                return;
            dbInfo.IsExpanded = true;
            if (dbInfo.GetDbData())
                dbInfo.AdapterInfoMation.IsOpened = true;
        }

        /// <summary>
        /// 关于作者
        /// </summary>
        DelegateCommand cmdAbout;

        /// <summary>
        /// 关于作者
        /// </summary>
        public DelegateCommand CmdAbout =>
            cmdAbout ?? (cmdAbout = new DelegateCommand(ExecuteCmdAbout));

        /// <summary>
        /// 关于作者
        /// </summary>
        void ExecuteCmdAbout()
        {
            AboutWin.GetInstance().ShowD();
        }

        /// <summary>
        /// 帮助文档
        /// </summary>
        DelegateCommand cmdHelper;

        /// <summary>
        /// 帮助文档
        /// </summary>
        public DelegateCommand CmdHelper =>
            cmdHelper ?? (cmdHelper = new DelegateCommand(ExecuteCmdHelper));

        /// <summary>
        /// 帮助文档
        /// </summary>
        void ExecuteCmdHelper()
        {
            var url = "https://docs.example/markdown/CodeGenerationHelper.md";
            url.GoToWebBrowser();
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        void CheckUpdate()
        {
            // Runs three steps in order: the signature update, the main-program check, then
            // showing the update window. Each later step is attached with
            // GetAwaiter().OnCompleted, so CheckUpdate returns at once and each step starts when
            // the one before it finishes. UpdateSignTask returns null, so the else branch is the
            // one that runs.
            Task task = null;

            //更新数字签名
            task = UpdateSignTask();
            // A null task means there is nothing to wait for; the else branch then goes straight
            // to the main check.
            if (task != null)
                task.GetAwaiter().OnCompleted(() =>
                {
                    task = CheckMainUpdate();
                    if (task != null)
                        task.GetAwaiter().OnCompleted(async () =>
                        {
                            await CheckAppUpdate();
                        });
                });
            else
            {
                task = CheckMainUpdate();
                if (task != null)
                    task.GetAwaiter().OnCompleted(async () =>
                    {
                        await CheckAppUpdate();
                    });
            }
        }

        /// <summary>
        /// 查看更新
        /// </summary>
        DelegateCommand cmdCheckUpdate;

        /// <summary>
        /// 查看更新
        /// </summary>
        public DelegateCommand CmdCheckUpdate =>
            cmdCheckUpdate ?? (cmdCheckUpdate = new DelegateCommand(ExecuteCmdCheckUpdate));

        /// <summary>
        /// Backing field for updateWin; null until the first read.
        /// </summary>
        UpdateWin updateWinInstance;

        /// <summary>
        /// Creates the window on first read and keeps it, so every update path shares one UpdateWin
        /// and one view model state. Assigning null makes the next read build a new window.
        /// </summary>
        UpdateWin updateWin { get => updateWinInstance = updateWinInstance ?? new UpdateWin();
            set => updateWinInstance = value; }


        /// <summary>
        /// 查看更新
        /// </summary>
        void ExecuteCmdCheckUpdate()
        {
            // A manual check resets every flag so the window starts on the history view.
            // ShowUpdateWinAndNew then sets them again from Updater.Instance.
            var updatevm = updateWin.DataContext as UpdateWinViewModel;

            updatevm.IsCheckedUpdate = false;
            updatevm.DownLoad = false;
            updatevm.IsDownloadSign = false;
            updatevm.IsDownloadSrc = false;
            updatevm.OpenHistory = true;
            updatevm.BeginDownLoad = false;
            ShowUpdateWinAndNew();
        }

        /// <summary>
        /// 更新数字签名：服务没有签名更新，没有任务
        /// </summary>
        Task UpdateSignTask()
        {
            // CheckUpdate treats the null result as no step and moves on to CheckMainUpdate.
            return null;
        }

        /// <summary>
        /// 检查主程序的更新：更新信息中比当前版本新的，且授权校验通过时记入Updater
        /// </summary>
        Task CheckMainUpdate()
        {
            // The work runs on a thread-pool thread and touches no controls. It only writes
            // Updater.Instance, which CheckAppUpdate and ShowUpdateWinAndNew read.
            return Task.Run(() =>
            {
                GalveLor.MainServices.UpdateService.GetSingleTon(null).GetUpdateinfoModels(out RetCode retcode, list =>
                {
                    // Versions are compared as ordinal strings character by character. For
                    // example, "2.1" is newer than "2.0" because '1' is greater than '0' at the
                    // third character. Newer entries are sorted with the latest AddTime first, so
                    // FirstOrDefault gives the most recently added notes.
                    var newer = list.Where(u => string.Compare(u.Ver, GalveLor.OLangControlLib.CommondHelper.LocalVer, StringComparison.Ordinal) > 0).OrderByDescending(u => u.AddTime).ToList();
                    GalveLor.MainServices.UserService.GetSingleTon(null).IsPassDateLine(out RetCode passRet, le =>
                    {
                        // These values are set only from inside the callback passed to
                        // IsPassDateLine. CountryUpdateValue is the number of newer versions, and
                        // 0 means none. UpdateText is null when the list is empty.
                        Updater.Instance.CountryUpdateValue = newer.Count;
                        Updater.Instance.UpdateText = newer.FirstOrDefault()?.VUpdateInfoStr;
                    });
                });
            });
        }

        /// <summary>
        /// 有更新时显示更新窗体
        /// </summary>
        Task CheckAppUpdate()
        {
            // Opens the window only when newer versions were counted. The returned task is already
            // complete, so the caller's await finishes at once.
            if (Updater.Instance.CountryUpdateValue > 0)
            {
                ShowUpdateWinAndNew();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the shared update window in one of three states: a main download in progress,
        /// newer versions available, or no update. Each branch does its window work inside
        /// ThreadHelper.Send, because the method is also reached from task continuations. In the
        /// update-available branch, callback runs before the download and history flags are set, so
        /// those three flags override whatever callback assigns.
        /// </summary>
        void ShowUpdateWinAndNew(Action<UpdateWinViewModel> callback = null)
        {
            if (Updater.Instance.IsDownloadMain)
            {
                ThreadHelper.Send((o) =>
                {
                    var updatevm = updateWin.DataContext as UpdateWinViewModel;
                    updatevm.DownLoad = true;
                    callback?.Invoke(updatevm);
                    // IsActive is false both for a hidden window and for one that is visible but
                    // not focused; Show leaves a visible window visible.
                    if (!updateWin.IsActive)
                        updateWin.Show();
                });
            }
            else if (Updater.Instance.CountryUpdateValue > 0)
            {
                ThreadHelper.Send((o) =>
                {
                    var updatevm = updateWin.DataContext as UpdateWinViewModel;
                    updatevm.IsCheckedUpdate = true;
                    updatevm.NewVersion = Updater.Instance.UpdateText;
                    callback?.Invoke(updatevm);
                    updatevm.IsDownloadSign = true;
                    updatevm.IsDownloadSrc = true;
                    updatevm.OpenHistory = false;
                    if (!updateWin.IsActive)
                        updateWin.Show();
                });
            }
            else
            {
                ThreadHelper.Send((o) =>
                {
                    var updatevm = updateWin.DataContext as UpdateWinViewModel;
                    updatevm.IsCheckedUpdate = false;
                    callback?.Invoke(updatevm);
                    if (!updateWin.IsActive)
                        updateWin.Show();
                });
            }
        }

        /// <summary>
        /// 助力会员
        /// </summary>
        DelegateCommand cmdBuyVip;

        /// <summary>
        /// 助力会员
        /// </summary>
        public DelegateCommand CmdBuyVip =>
            cmdBuyVip ?? (cmdBuyVip = new DelegateCommand(ExecuteCmdBuyVip));

        /// <summary>
        /// 助力会员
        /// </summary>
        void ExecuteCmdBuyVip()
        {
            // Without a user, only the login window opens and the purchase dialog is skipped; the
            // command has to be run again after logging in.
            if (VipHelper.User == null)
            {
                var win = Views.User.LoginWin.GetInstance();
                win.ShowD();
                return;
            }
            Views.User.WaringUserToBuyWin.ShowBuyDialog(Application.Current.MainWindow, "助力会员：升级到VIP可使用全部功能", UserTypes.Vip);
        }

        /// <summary>
        /// 命令：切换目录
        /// </summary>
        DelegateCommand<string> cmdToggleWorkDir;

        /// <summary>
        /// 命令：切换目录
        /// </summary>
        public DelegateCommand<string> CmdToggleWorkDir =>
            cmdToggleWorkDir ?? (cmdToggleWorkDir = new DelegateCommand<string>(ExecuteCmdToggleWorkDir));

        /// <summary>
        /// 切换目录
        /// </summary>
        void ExecuteCmdToggleWorkDir(string parameter)
        {
            // Only OK with a non-empty path changes anything. parameter selects one of three uses
            // for the folder: the custom template directory, the output directory (which also
            // raises a change on User), or a new template root. Any other value does nothing.
            var win = new System.Windows.Forms.FolderBrowserDialog();
            win.Description = "选择目录";
            if (win.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var folder = win.SelectedPath;
                if (!string.IsNullOrEmpty(folder))
                {
                    switch (parameter)
                    {
                        case "自定义模版目录": UserSetting.Instance.TemplateDir = folder; break;
                        case "范围":
                        {
                            UserSetting.Instance.OutPutDir = folder;
                            RaisePropertyChanged(() => User);
                        }
                        break;
                        case "项目分组添加"://以项目模式打开目录
                            {
                                // Before the root changes, Delete is called on every node of the
                                // old tree through TreeRepeat, the items are removed, and the
                                // ItemsSource binding is cleared. The tree holds nothing from the
                                // old folder when OpenTemplateDir binds the new one.
                                treeViewFiles.TreeRepeat(s => (s as TreeBase).Delete(), false);
                                treeViewFiles.RemoveAll();
                                BindingOperations.ClearBinding(treeViewFiles, TreeView.ItemsSourceProperty);
                                OpenTemplateDir(folder);
                            }
                            break;
                        default: break;
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure a history list exists in UserSetting before the list overload caps and saves
        /// it.
        /// </summary>
        void SaveOpenHis(string fileName)
        {
            if (LYPrism.UserSetting.Instance.LastOpenDirHis == null)
            {
                LYPrism.UserSetting.Instance.LastOpenDirHis = new List<string>();
            }
            SaveOpenHis(LYPrism.UserSetting.Instance.LastOpenDirHis);
        }

        /// <summary>
        /// Replaces the stored history with the first entries of his and saves UserSetting. his may
        /// be the stored list itself, because Take and ToList build a new list before the
        /// assignment.
        /// </summary>
        void SaveOpenHis(List<string> his)
        {
            // Its length is capped at the smaller of 15 and his.Count. For example, 20 history
            // entries keep the first 15, and 4 entries keep 4.
            LYPrism.UserSetting.Instance.LastOpenDirHis = his.Take(his.Count > 15 ? 15 : his.Count).ToList();
            UserSetting.Instance.Save();
        }

        /// <summary>
        /// 历史
        /// </summary>
        public DropDownControl DpHis { get; set; }

        /// <summary>
        /// 连接器
        /// </summary>
        public DropDownControl DpConnection { get; set; }

        /// <summary>
        /// Fills the history drop-down from hises or, when it is null, from the stored history or
        /// an empty list. v is the number of entries shown: 30 entries give 25, and 7 entries give
        /// 7. Lists passed from OpenTemplateDir are not capped yet, so this limit applies to them.
        /// </summary>
        void InitOpenHis(List<string> hises = null)
        {
            int v = 25;
            if (hises == null)
            {
                hises = LYPrism.UserSetting.Instance.LastOpenDirHis ?? new List<string>();
            }
            if (hises.Count <= 25)
                v = hises.Count;
            // WPF refuses direct changes to Items while ItemsSource is set, so ItemsSource is
            // cleared first. At the end the built items are moved into an observable list and
            // bound back as ItemsSource.
            DpHis.DropDownHost.ItemsSource = null;
            DpHis.DropDownHost.RemoveAll();
            for (int i = 0; i < v; i++)
            {
                var his = hises[i];
                var header = GetHeader(his, v);
                var item = new MenuItem()
                {
                    Header = header,
                    Icon = new SResource() { Width = 20, ResourceName = "Direct16" }
                };
                // Clicking an entry makes that folder the root. Setting RootDir rebuilds TopItem,
                // the tree is rebound and expanded, ObsFiles is rebuilt, and the folder is stored
                // as LastOpenDir. The history order does not change.
                item.Click += (s, e) =>
                {
                    // his is declared inside the loop body, so each menu item keeps its own
                    // folder.
                    this.RootDir = his;
                    treeViewFiles.RemoveAll();
                    treeViewFiles.BindingItems(this.TopItem);
                    treeViewFiles.GetItem().IsExpanded = true;
                    InitObsFiles();
                    SaveLastOpenFile();
                };
                DpHis.DropDownHost.AddChild(item);
            }
            var items = DpHis.DropDownHost.Items.ToObsList<MenuItem>();
            DpHis.DropDownHost.Items.Clear();
            DpHis.DropDownHost.ItemsSource = items;
        }

        /// <summary>
        /// The header is a small folder image next to the path, and the path is passed through
        /// SubTool(70) before it is shown.
        /// </summary>
        object GetHeader(string his, int v)
        {
            StackPanel sp = new StackPanel() { Orientation = Orientation.Horizontal };
            var img = new Image() { Width = 15, Source = "/CodeGeneration;component/Images/Direct16.png".ToImageSource() };
            var tb = new TextBlock() { Text = his.SubTool(70) };
            sp.Children.Add(img);
            sp.Children.Add(tb);
            return sp;
        }

        /// <summary>
        /// 打开模板目录
        /// </summary>
        /// <param name="dir"></param>
        private void OpenTemplateDir(string dir)
        {
            treeViewFiles.RemoveAll();
            this.RootDir = dir;
            // An empty or null dir closes the folder. RootDir becomes empty and TopItem null, the
            // tree stays empty after the RemoveAll above, and the remembered folder and layout
            // path are cleared before the history menu is rebuilt.
            if (string.IsNullOrEmpty(dir))
            {
                userSetting.LastOpenDir = null;
                userSetting.LastOpenLayoutPath = null;
                userSetting.Save();
                this.InitOpenHis();
                return;
            }
            // For a real folder, the tree is bound to TopItem, which the RootDir setter has just
            // built, and the folder becomes LastOpenDir.
            treeViewFiles.BindingItems(this.TopItem);
            treeViewFiles.GetItem().IsExpanded = true;
            userSetting.LastOpenDir = dir;
            userSetting.Save();

            List<string> his;
            // LastOpenDirHis reads the same UserSetting list, so both branches take the stored
            // history. A missing list starts a new one holding only dir. An existing one gets dir
            // appended only when it is absent, so reopening a folder adds no duplicate.
            if (LastOpenDirHis == null)
                his = LYPrism.UserSetting.Instance.LastOpenDirHis;
            else
                his = LastOpenDirHis;
            if (his == null)
            {
                his = new List<string>()
                {
                    dir
                };
            }
            else if (!his.Contains(dir))
            {
                his.Add(dir);
            }

            // The history is saved and the menu is built from the same list. ObsFiles is rebuilt
            // last because InitObsFiles reads the tree that was bound above.
            SaveOpenHis(his);
            InitOpenHis(his);
            InitObsFiles();
        }

        /// <summary>
        /// 恢复上次打开的目录
        /// </summary>
        /// <param name="dir"></param>
        private void ReStoreLastOpenFile(string dir)
        {
            // OpenLast then sets RootDir to the remembered folder only if it still exists.
            // OpenTemplateDir has just stored dir as LastOpenDir, and the RootDir setter ignores
            // an equal value, so this normally leaves the tree as OpenTemplateDir built it.
            OpenTemplateDir(dir);
            OpenLast();
        }

        void SaveLastOpenFile()
        {
            // Remembers the current root so the next start reopens it through ReStoreLastOpenFile.
            userSetting.LastOpenDir = this.RootDir;
            userSetting.Save();
        }

        /// <summary>
        /// 关闭所有布局
        /// </summary>
        void CloseAllLayout()
        {
            // Only the first document whose ContentId is the preview or edit layout triggers the
            // close. When neither is present, nothing is closed.
            var doclayouts = xLayoutRoot.RootPanel.Descendents().OfType<LayoutDocument>();
            foreach (var item in doclayouts)
            {
                if (item.ContentId == "PreviewLayout" || item.ContentId == "EditLayout")
                {
                    item.Close();
                    doclayouts.CloseAllDockableLayout();
                    // 文档都已关闭，它们的集合已变，不再枚举
                    break;
                }
            }
        }

        /// <summary>
        /// Order matters. The connection menus are built first. DpHis and DpConnection are then
        /// copied from the view's controls, which must already be set, because InitOpenHis fills
        /// DpHis.
        /// </summary>
        internal void InitToobarDrops()
        {
            InitConnectionMenu();
            DpHis = dpHis;
            DpConnection = dpConnection;
            InitOpenHis();
        }
        void InitDbConnetion()
        {
        }

        /// <summary>
        /// 登录云同步
        /// </summary>
        DelegateCommand cmdYunSync;

        /// <summary>
        /// 登录云同步
        /// </summary>
        public DelegateCommand CmdYunSync =>
            cmdYunSync ?? (cmdYunSync = new DelegateCommand(ExecuteCmdYunSync));

        void ExecuteCmdYunSync()
        {
            // Without a user the login window opens, otherwise the cloud sync window. The cast to
            // Window lets the conditional choose between the two window types.
            var win = VipHelper.User == null ? (Window)Views.User.LoginWin.GetInstance() : new YunSyncWin();
            win.ShowD();
        }

        /// <summary>
        /// 分享到我的云
        /// </summary>
        DelegateCommand cmdSharedYun;

        /// <summary>
        /// 分享到我的云
        /// </summary>
        public DelegateCommand CmdSharedYun =>
            cmdSharedYun ?? (cmdSharedYun = new DelegateCommand(ExecuteCmdSharedYun));

        /// <summary>
        /// 分享到我的云
        /// </summary>
        void ExecuteCmdSharedYun()
        {
            // When the user is not logged in and confirms, the login window opens; a logged-in
            // user gets the share window.
            if (LYPrism.VipHelper.User == null)
            {
                //未登录
                var qm = MsgBox.Info("共享资料需要登录,是否登录后再次共享");
                // Any answer other than true closes the prompt without opening anything.
                if (qm == true)
                {
                    var win = Views.User.LoginWin.GetInstance();
                    win.ShowD();
                    return;
                }
            }
            else
            {
                new SharedYunWin().ShowD();
            }
        }

        /// <summary>
        /// 库房管理
        /// </summary>
        DelegateCommand cmdStroe;

        /// <summary>
        /// 库房管理
        /// </summary>
        public DelegateCommand CmdStroe =>
            cmdStroe ?? (cmdStroe = new DelegateCommand(ExecuteCmdStroe));

        void ExecuteCmdStroe()
        {
            //配置管理
            var win = new YunStoreWin();
            if (BtnYunSharedDescript == "登录")
            {
                win.ShowD();
                return;
            }
            win.ShowD();
        }

        /// <summary>
        /// 分享按钮
        /// </summary>
        public string BtnYunSharedDescript { get; set; }

        /// <summary>
        /// 目前仅作为时否是会员的标识
        /// </summary>
        public UserModel User
        {
            // The property holds no state of its own and reads and writes VipHelper.User directly.
            // Raising a change on User makes bindings reread the global login state.
            get => LYPrism.VipHelper.User;
            set => LYPrism.VipHelper.User = value;
        }

        /// <summary>
        /// 用户设置
        /// </summary>
        internal void SetUserInfo(UserModel value = null)
        {
            // User is raised first. The login button visibility, icon and texts are then filled
            // from VipHelper.User and VipHelper.UserType, or from the logged-out defaults; the
            // value argument plays no part.
            this.RaisePropertyChanged(() => User);
            if (VipHelper.User != null)
            {
                //登录
                this.LoginVisibility = Visibility.Collapsed;
                this.VipIcon = "Images/auth_05.png";
                this.VipUserInfo = $"{VipHelper.User.ShowName}({VipHelper.UserType})";
                this.VipDecript = $"你是尊贵的{VipHelper.UserType}";
            }
            else
            {
                //未登录
                this.SetNoneLogin();
            }
        }

        /// <summary>
        /// 仅仅用作按钮是否隐藏，可用url做绑定
        /// </summary>
        public Visibility LoginVisibility { get; set; }

        void SetNoneLogin()
        {
            // Shows the login button and the logged-out icon and texts.
            this.LoginVisibility = Visibility.Visible;
            this.VipIcon = "/CodeGeneration;component/Images/login.png";
            this.VipDecript = $"未登录，重要功能受限";
            this.VipUserInfo = $"登录后可随时随地使用";
        }

        /// <summary>
        /// 用户图标
        /// </summary>
        public string VipIcon { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string VipDecript { get; set; }

        /// <summary>
        /// 用户信息
        /// </summary>
        public string VipUserInfo { get; set; }

        /// <summary>
        /// 启动时：显示当前用户，记住了登录时打开登录
        /// </summary>
        void AutoLogin()
        {
            // SetUserInfo runs first so the window shows the current state. With auto-login
            // enabled, CmdLogin opens the login window, and only when no user is set yet.
            SetUserInfo();
            if (UserSetting.Instance.IsAutoLogin)
            {
                CmdLogin.Execute();
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        DelegateCommand cmdLogin;

        /// <summary>
        /// 登录
        /// </summary>
        public DelegateCommand CmdLogin =>
            cmdLogin ?? (cmdLogin = new DelegateCommand(ExecuteCmdLogin));

        void ExecuteCmdLogin()
        {
            if (VipHelper.User == null)
            {
                var win = Views.User.LoginWin.GetInstance();
                win.ShowD();
            }
        }

        /// <summary>
        /// 注册
        /// </summary>
        DelegateCommand cmdRegistor;

        /// <summary>
        /// 注册
        /// </summary>
        public DelegateCommand CmdRegistor =>
            cmdRegistor ?? (cmdRegistor = new DelegateCommand(ExecuteCmdRegistor));

        void ExecuteCmdRegistor()
        {
            Views.User.RegistorWin.GetInstance().ShowD();
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        DelegateCommand cmdUnLogin;

        /// <summary>
        /// 退出登录
        /// </summary>
        public DelegateCommand CmdUnLogin =>
            cmdUnLogin ?? (cmdUnLogin = new DelegateCommand(ExecuteCmdUnLogin));

        void ExecuteCmdUnLogin()
        {
            // The session is ended through VipHelper.DoUnLogin. Both the in-memory user and the
            // one kept in UserSetting are then cleared, and the view falls back to the logged-out
            // look.
            VipHelper.DoUnLogin();
            VipHelper.User = null;
            UserSetting.Instance.User = null;
            this.SetUserInfo(null);
        }

        /// <summary>
        /// 修改个性签名
        /// </summary>
        DelegateCommand cmdModifyShowName;

        /// <summary>
        /// 修改个性签名
        /// </summary>
        public DelegateCommand CmdModifyShowName =>
            cmdModifyShowName ?? (cmdModifyShowName = new DelegateCommand(ExecuteCmdModifyShowName));

        void ExecuteCmdModifyShowName()
        {
            // Without a user, the login command runs instead and the method returns; the rename
            // window does not open afterwards.
            if (VipHelper.User == null)
            {
                CmdLogin.Execute();
                return;
            }
            Views.User.ModifyShowNameWin.GetInstance().ShowD();
        }

        void InitFilterVisility()
        {
            // After this only the database-name filter box is visible. The table and field boxes
            // appear later through ShowTreeSelected.
            this.FilterTextByDbVisibility = Visibility.Collapsed;
            this.FilterTextTableVisibility = Visibility.Collapsed;
            this.FilterTextFieldVisibility = Visibility.Collapsed;
            this.FilterTextByDbVisibility = Visibility.Visible;
        }

        void SetAllHide()
        {
            // Hides all three filter boxes.
            this.FilterTextByDbVisibility = Visibility.Collapsed;
            this.FilterTextTableVisibility = Visibility.Collapsed;
            this.FilterTextFieldVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Each filter text is read by its OnFilter...Changed method, and an empty text shows
        /// everything (see IsMatch).
        /// </summary>
        public string FilterTextByDb { get; set; }

        public Visibility FilterTextByDbVisibility { get; set; }

        public string FilterTextTable { get; set; }

        public Visibility FilterTextTableVisibility { get; set; }

        public string FilterTextField { get; set; }

        public Visibility FilterTextFieldVisibility { get; set; }

        /// <summary>
        /// Context menus of the file tree and of the root folder, set by the view.
        /// InitAddNewMapMenus adds a new-map entry to each, so both must be set first.
        /// </summary>
        internal ContextMenu muFiles { get; set; }
        internal MenuItem miMap1 { get; set; }
        internal ContextMenu muAddRootFolder { get; set; }
        internal MenuItem miMap2 { get; set; }

        internal void InitAddNewMapMenus()
        {
            // Two separate MenuItems are built because one WPF element cannot sit in two menus at
            // once.
            miMap1 = GetAddNewMapMenuItem(() => GetBlackFile(), "新建MAP(LmdMap)JSON文本文档", GetNewMapIcon());
            miMap2 = GetAddNewMapMenuItem(() => GetBlackFile(), "新建MAP(LmdMap)JSON文本文档", GetNewMapIcon());
            muFiles.AddChild(miMap1);
            muAddRootFolder.AddChild(miMap2);
        }

        private byte[] GetBlackFile()
        {
            // The shared map template text as UTF-8 bytes. The same bytes are written to disk and
            // also decoded back into the new node's config.
            return s_data_mapnew.Instance.MapTextCommon.To_UTF8_ByteArray();
        }

        /// <summary>
        /// Builds a menu entry that creates a new map file. filename is the header text, and
        /// FileBytesFunc supplies the content. The work runs through ThreadHelper.SomeTime with 18
        /// as its second argument, and tree updates inside it go back through ThreadHelper.Send.
        /// </summary>
        MenuItem GetAddNewMapMenuItem(Func<byte[]> FileBytesFunc, string filename, object icon)
        {
            var fm1 = new MenuItem() { Header = filename, Icon = icon };
            fm1.Click += (s, e) =>
            {
                ThreadHelper.SomeTime(() =>
                {
                    // The target is the selected file-tree node, or the tree's first item when
                    // nothing is selected.
                    var root = treeViewFiles.GetItem();
                    var find = GetSelectItem();
                    var ok = true;
                    if (find == null)
                    {
                        find = root;
                        ok = false;
                    }

                    var newfix = FileBytesFunc();
                    // The extension is lmd unless a file named like the header exists, in which
                    // case the text after its last dot is used.
                    var format = "lmd";
                    if (File.Exists(filename))
                    {
                        format = filename.SubTool(filename.LastIndexOf('.') + 1);
                    }
                    // The new node stores the map template text as UTF-8 in its LmdMap config. It
                    // is written to disk and attached to its folder once its path is known.
                    var fileinfo = new FileInfomation()
                    {
                        Format = format,
                        Type = FileType.File,
                        Children = new List<TreeBase>(),
                        FileConfig = new LmdMap_Config_Class() { InTextLmd = newfix.ToUTF8Encoding() }
                    };

                    var filename2 = "新建文件";
                    var Root = find;
                    string FileName;
                    if (find == null)
                        find = FileOpts.Default.GetTreebaseByPath(this.RootDir);
                    // When the target is a directory, the file is created inside it. Otherwise it
                    // goes into the selected file's directory.
                    if (find is DirectoryInfomation)
                    {
                        Root = find;
                    }
                    else
                    {
                        Root = find.Base;
                    }
                    // path is the target folder. The file is named base.format, and while that
                    // name exists the loop tries base1.format, base2.format and so on. For
                    // example, with base.lmd and base1.lmd already present, the new file becomes
                    // base2.lmd.
                    var path = Root.GetPath();

                    if (string.IsNullOrEmpty(filename2))
                        FileName = $"{path}\\新建文件.txt";
                    else
                    {
                        FileName = Path.Combine(path, $"{filename2}.{format}");
                    }
                    // 已有同名文件时加序号，不覆盖它
                    for (var i = 1; File.Exists(FileName); i++)
                        FileName = Path.Combine(path, $"{filename2}{i}.{format}");
                    // The node's path fields are filled before WriteAllBytes. The node is linked
                    // to Root through Base and Children only after the write, so an exception from
                    // the write leaves the tree unchanged.
                    fileinfo.File = FileName;
                    fileinfo.FilePath = path;
                    fileinfo.FileName = Path.GetFileName(FileName);
                    File.WriteAllBytes(FileName, newfix);
                    fileinfo.Base = Root;
                    Root.Children.Add(fileinfo);
                    Root.Select = true;
                    Root.IsExpanded = true;
                    // The tree is rebound to TopItem on the UI side so the new child appears.
                    ThreadHelper.Send((o) => { treeViewFiles.BindingItems(this.TopItem); });

                    //需要排除根節點搜索，否則會出现奇怪問題，因爲select是相通地
                    TreeBase GetFocusTreeBase(TreeBase tree)
                    {
                        // Returns the first node under the tree's first source item whose Select
                        // is true, or tree when there is none.
                        var dd = (this.treeViewFiles.ItemsSource.GetItemSource()[0] as TreeBase).GetChildren(true);
                        foreach (var item in dd)
                        {
                            if (item is TreeBase trub)
                            {
                                if (trub.Select == true)
                                    return trub;
                            }
                        }
                        return tree;
                    }

                    ThreadHelper.Send((o) =>
                    {
                        GetFocusTreeBase(Root).IsExpanded = true;
                    });

                    // Finally the same action as CmdSelectAll runs: file nodes get CanCheck and
                    // directories get IsChecked, for every node SetCallBack matches with the
                    // current filter text.
                    SetCallBack(b =>
                    {
                        if (b is FileInfomation)
                        {
                            var f = b as FileInfomation;
                            f.CanCheck = true;
                        }
                        else if (b is DirectoryInfomation)
                            b.IsChecked = true;
                    });
                }, 18);
            };

            return fm1;
        }

        object GetNewMapIcon()
        {
            return new SResource() { Width = 16, FillToResource = PathGeometryHelper.ResourceKey_Blue1BrushKey, Resource = PathGeometryHelper.TextToTextDocument };
        }

        /// <summary>
        /// Opens the map editor modally for the given file and returns true whatever the dialog
        /// result.
        /// </summary>
        internal bool EditMap(FileInfomation fileInfomation)
        {
            var win = new EidtorMapWin();
            var viewModel = win.DataContext as EidtorMapWinViewModel;
            viewModel.MapFileInfomation = fileInfomation;
            win.ShowD();
            return true;
        }

        void SaveLastLayout()
        {
            // Writes the current docking layout to the file named by LastOpenLayoutPath;
            // OnViewClosing checks that the path is not empty before calling.
            var layout = new XmlLayoutSerializer(xLayoutRoot.Manager);
            layout.Serialize(userSetting.LastOpenLayoutPath);
        }

        /// <summary>
        /// 初始化符局
        /// </summary>
        public void InitLayout()
        {
            // The layout folder is a relative path, so it resolves against the process's current
            // directory, and a missing folder gives an empty list. Names are shown without the
            // wjbj extension, which is the form ExecuteCmdDefaultLayout turns back into a path.
            var files = Directory.Exists("布局") ? Directory.GetFiles("布局", "*.wjbj") : new string[0];
            var list = new ObservableCollection<string>(files.Select(Path.GetFileNameWithoutExtension));
            miLayouts.ItemsSource = list;
        }

        void OpenLast()
        {
            if (string.IsNullOrEmpty(userSetting.LastOpenDir))
                return;
            if (!Directory.Exists(userSetting.LastOpenDir))
                return;

            this.RootDir = userSetting.LastOpenDir;
        }

        /// <summary>
        /// 布局命令
        /// </summary>
        DelegateCommand<string> cmdDefaultLayout;

        /// <summary>
        /// 布局命令
        /// </summary>
        public DelegateCommand<string> CmdDefaultLayout =>
            cmdDefaultLayout ?? (cmdDefaultLayout = new DelegateCommand<string>(ExecuteCmdDefaultLayout));

        void ExecuteCmdDefaultLayout(string pareters)
        {
            // The name becomes a relative path, for example Dark becomes the layout folder path
            // plus Dark.wjbj. It is also remembered as LastOpenLayoutPath, so closing the window
            // saves back to that file.
            userSetting.LastOpenLayoutPath = $"布局\\{pareters}.wjbj";
            var layout = new XmlLayoutSerializer(xLayoutRoot.Manager);
            layout.Deserialize(userSetting.LastOpenLayoutPath);
            var layoutElements = xLayoutRoot.Descendents();
            // When no document pane with children comes out of the load, the file is read again as
            // plain XML. The first LayoutDocumentPane element with attributes and child elements
            // is located, its first ExternalSave element goes to LayoutHelper.UpdateTopLayout, and
            // the file is deserialized a second time.
            var topEditorLayouts = layoutElements.OfType<LayoutDocumentPane>().Where(s => s.ChildrenCount > 0);
            if (topEditorLayouts == null || topEditorLayouts.Count() == 0)
            {
                //兼容
                var layoutDocumentPanes = XDocument.Load(userSetting.LastOpenLayoutPath).Descendants().Where(s => s.Name == "LayoutDocumentPane");
                var layoutDocumentPane = GetLayoutDocumentPane(layoutDocumentPanes);
                // With no matching pane, ExternalSaves is null and the second load is skipped.
                // With a pane but no ExternalSave element, FirstOrDefault passes null to
                // UpdateTopLayout.
                var ExternalSaves = layoutDocumentPane?.Descendants().Where(s => s.Name == "ExternalSave");
                if (ExternalSaves != null)
                {
                    LayoutHelper.UpdateTopLayout(ExternalSaves.FirstOrDefault());
                    layout.Deserialize(userSetting.LastOpenLayoutPath);
                }
            }

            Dispatcher.Invoke(new Action(() =>
            {
                // Each file node's root is set to collapsed and then to expanded on the
                // dispatcher, so even an already expanded root goes through both changes.
                foreach (var item in treeViewFiles.Items.OfType<FileInfomation>())
                {
                    item.Root.IsExpanded = false;
                    item.Root.IsExpanded = true;
                }
            }));
        }

        static XElement GetLayoutDocumentPane(IEnumerable<XElement> LayoutDocumentPanes)
        {
            // Returns the first pane element that has both attributes and child elements, or null
            // when there is none.
            foreach (var item in LayoutDocumentPanes)
            {
                if (item.HasAttributes && item.HasElements)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// 显示打开的文档布局
        /// </summary>
        internal void OpenOrActiveDocLayout()
        {
            // Every anchorable pane is hidden so only the documents stay in view, and then the
            // item holding the active editor (layout.Parent) is selected. With no active editor,
            // only a message appears.
            var layout = GetActiveGridEditor();
            if (layout == null)
            {
                MsgBox.Info("操作面板中无正在编辑的文件祢");
                return;
            }
            foreach (var item in layoutRoot.Descendents())
            {
                if (item is LayoutAnchorablePane lad)
                    lad.Hide();
            }
            layout.Parent.IsSelected = true;
        }

        /// <summary>
        /// 枚举出布局面板文件
        /// </summary>
        /// <param name="callback"></param>
        void ForeachAllEditorDocLayout(Action<LayoutDocument> callback)
        {
            // A null callback does nothing; otherwise every LayoutDocument under the root panel is
            // passed to it.
            if (callback == null)
                return;
            var layoutRootPanel = xLayoutRoot.RootPanel;
            var doclayouts = layoutRootPanel.Descendents().OfType<LayoutDocument>();
            foreach (var layout in doclayouts)
            {
                callback(layout);
            }
        }

        internal GridEditor GetActiveGridEditor()
        {
            // Returns the active child of the active editor layout when it is a GridEditor, and
            // null otherwise.
            return layoutRoot.GetActiveEditorLayout().GetActivateChild() as GridEditor;
        }

        /// <summary>
        /// 全选
        /// </summary>
        DelegateCommand cmdSelectAll;

        /// <summary>
        /// 全选
        /// </summary>
        public DelegateCommand CmdSelectAll =>
            cmdSelectAll ?? (cmdSelectAll = new DelegateCommand(ExecuteCmdSelectAll));

        void ExecuteCmdSelectAll()
        {
            // File nodes are marked through CanCheck and directory nodes through IsChecked. Other
            // node types are only selected and expanded by SetCallBack. Which nodes are visited
            // depends on the filter text.
            SetCallBack(b =>
            {
                if (b is FileInfomation)
                {
                    var f = b as FileInfomation;
                    f.CanCheck = true;
                }
                else if (b is DirectoryInfomation)
                    b.IsChecked = true;
            });
        }

        /// <summary>
        /// 全不选
        /// </summary>
        DelegateCommand cmdSelectNone;

        /// <summary>
        /// 全不选
        /// </summary>
        public DelegateCommand CmdSelectNone =>
            cmdSelectNone ?? (cmdSelectNone = new DelegateCommand(ExecuteCmdSelectNone));

        void ExecuteCmdSelectNone()
        {
            // Unlike select-all, every non-file node is unchecked, not only directories.
            SetCallBack(b =>
            {
                if (b is FileInfomation)
                {
                    var f = b as FileInfomation;
                    f.CanCheck = false;
                }
                else
                {
                    b.IsChecked = false;
                }
            });
        }

        /// <summary>
        /// 反选
        /// </summary>
        DelegateCommand cmdSelectInverse;

        /// <summary>
        /// 反选
        /// </summary>
        public DelegateCommand CmdSelectInverse =>
            cmdSelectInverse ?? (cmdSelectInverse = new DelegateCommand(ExecuteCmdSelectInverse));

        void ExecuteCmdSelectInverse()
        {
            // Only a true or false value is flipped; any other value is left as it is.
            SetCallBack(b =>
            {
                if (b is FileInfomation)
                {
                    var f = b as FileInfomation;
                    if (f.CanCheck == true)
                        f.CanCheck = false;
                    else if (f.CanCheck == false)
                        f.CanCheck = true;
                }
                else
                {
                    if (b.IsChecked == true)
                        b.IsChecked = false;
                    else if (b.IsChecked == false)
                        b.IsChecked = true;
                }
            });
        }

        /// <summary>
        /// 未实现
        /// </summary>
        DelegateCommand cmdSelectFb;

        /// <summary>
        /// 未实现
        /// </summary>
        public DelegateCommand CmdSelectFb =>
            cmdSelectFb ?? (cmdSelectFb = new DelegateCommand(ExecuteCmdSelectFb));

        void ExecuteCmdSelectFb()
        {
            // 只选中过滤条件指定的文件
            var filter = cbForeignKey.Text;
            // The filter text is cleared first, so the unchecking pass visits every node. It is
            // then put back, so the checking pass reaches only matching nodes. Here IsChecked is
            // set on file nodes too, while select-all sets CanCheck on them.
            cbForeignKey.Text = string.Empty;
            SetCallBack(s => s.IsChecked = false);
            cbForeignKey.Text = filter;
            SetCallBack(s => s.IsChecked = true);
        }

        /// <summary>
        /// 获取活动的树型节点用于进行后续操作
        /// </summary>
        /// <param name="callback"></param>
        private void SetCallBack(Action<CanCheckTreeBase> callback)
        {
            // Index 0 of ObsFiles is the tree root; with no folder open there is nothing to visit.
            // Every node under the root is visited, and each match is selected, expanded and then
            // handed to the callback.
            var root = this.ObsFiles?.FirstOrDefault();
            if (root == null)
                return;
            foreach (var item in root.GetChildren(true))
            {
                // With no filter text, every descendant matches.
                if (string.IsNullOrEmpty(cbForeignKey.Text))
                {
                    item.IsSelected = true;
                    item.IsExpanded = true;
                    callback(item);
                }
                else if (cbForeignKey.Text is string str)
                {
                    // When EntityDb.CanBeCheck accepts the text for ObsFiles, a node matches on a
                    // ContentId equal to the text. Otherwise it matches on a full path equal to
                    // the text or a file name that starts with it, case-sensitively. For example,
                    // Order matches C:\t\OrderMap.lmd but not C:\t\order.lmd.
                    if (Yaml2CodeDb.EntityDb.CanBeCheck(this.ObsFiles, str))
                    {
                        if (item.ContentId == str)
                        {
                            item.IsSelected = true;
                            item.IsExpanded = true;
                            callback(item);
                        }
                    }
                    else
                    {
                        if (item.File == str)
                        {
                            item.IsSelected = true;
                            item.IsExpanded = true;
                            callback(item);
                        }
                        else
                        {
                            if (GetFileName(item.File).StartsWith(str))
                            {
                                item.IsSelected = true;
                                item.IsExpanded = true;
                                callback(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 观察模板文件
        /// </summary>
        internal void InitObsFiles()
        {
            // Nothing happens while the file tree has no ItemsSource. With no TopItem, ObsFiles
            // becomes an empty collection rather than null. Otherwise the tree's first source item
            // is converted through ToFileInfoList.
            if (treeViewFiles.ItemsSource == null)
                return;
            if (topItem == null)
            {
                ObsFiles = new ObservableCollection<FileInfomation>();
                return;
            }
            var obsfy = treeViewFiles.ItemsSource.GetItemSource();
            this.ObsFiles = obsfy[0].ToFileInfoList(out _);
        }

        /// <summary>
        /// 配置数据
        /// </summary>
        public DataGrid dgMain { get; set; }

        /// <summary>
        /// 主外键过滤某些文件
        /// </summary>
        public ComboBox cbForeignKey { get; set; }

        /// <summary>
        /// 连接器树
        /// </summary>
        internal TreeView treeViewConns { get; set; }

        /// <summary>
        /// 文档树
        /// </summary>
        internal TreeView treeViewFiles { get; set; }

        /// <summary>
        /// Menu items and drop-downs assigned by the view; the menu-building methods above assume
        /// each one is set before they run.
        /// </summary>
        internal MenuItem miAddConnection { get; set; }
        internal MenuItem MIConnectors { get; set; }
        internal MenuItem miCollapseAll { get; set; }
        internal MenuItem miExpandAll { get; set; }
        internal MenuItem miLayouts { get; set; }
        internal MenuItem miAddTemlpateFile { get; set; }
        internal MenuItem miDelFile { get; set; }
        internal DropDownControl dpHis { get; set; }
        internal DropDownControl dpConnection { get; set; }

        /// <summary>
        /// 停靠管理器
        /// </summary>
        internal DockingManager DockingManager { get; set; }

        /// <summary>
        /// 停靠布局，载入布局后为新的布局
        /// </summary>
        internal LayoutRoot xLayoutRoot
        {
            get { return DockingManager.Layout; }
        }

        /// <summary>
        /// The same object as xLayoutRoot; both names are used below.
        /// </summary>
        internal LayoutRoot layoutRoot
        {
            get { return xLayoutRoot; }
        }

        /// <summary>
        /// Shortcut to the UserSetting singleton. Changes made through it are written out by the
        /// Save calls that follow them.
        /// </summary>
        UserSetting userSetting
        {
            get { return UserSetting.Instance; }
        }

        /// <summary>
        /// 打开过的模板目录
        /// </summary>
        List<string> LastOpenDirHis
        {
            get { return userSetting.LastOpenDirHis; }
        }

        string rootDir;

        /// <summary>
        /// 打开的模板目录，改变时重新建立模板树
        /// </summary>
        public string RootDir
        {
            get { return rootDir; }
            set
            {
                // An equal value is ignored, so assigning the same folder again keeps the existing
                // TopItem.
                if (rootDir == value)
                    return;
                rootDir = value;
                // TopItem becomes null for an empty path or when FileOpts returns something other
                // than a FileInfomation. The tree is not rebound here; callers bind treeViewFiles
                // to TopItem themselves.
                topItem = string.IsNullOrEmpty(value) ? null : FileOpts.Default.GetTreebaseByPath(value) as FileInfomation;
            }
        }

        FileInfomation topItem;

        /// <summary>
        /// 模板树的根
        /// </summary>
        public FileInfomation TopItem
        {
            get { return topItem; }
        }

        /// <summary>
        /// 连接树中选中的节点
        /// </summary>
        object FindTreeSelectd()
        {
            return treeViewConns.SelectedItem;
        }

        /// <summary>
        /// 模板树中选中的节点
        /// </summary>
        TreeBase GetSelectItem()
        {
            return treeViewFiles.SelectedItem as TreeBase;
        }

        static string GetFileName(string file)
        {
            return Path.GetFileName(file);
        }

        /// <summary>
        /// 编辑内容改变后刷新命令的可用状态
        /// </summary>
        void RaisedCommand()
        {
            // InvalidateRequerySuggested makes WPF re-query CanExecute on commands that rely on
            // CommandManager. Prism DelegateCommands are refreshed through RaiseCanExecuteChanged
            // instead, as RaiseFileCommand does.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// 新建模板，即CmdAddTemlpateFile
        /// </summary>
        DelegateCommand CmdTemFile
        {
            get { return CmdAddTemlpateFile; }
        }

        /// <summary>
        /// 编辑模板，即CmdOpenFile("编辑模板")
        /// </summary>
        DelegateCommand<string> CmdEditTemplate
        {
            get { return CmdOpenFile; }
        }

        /// <summary>
        /// 编辑映射，即CmdOpenFile("编辑JSON")
        /// </summary>
        DelegateCommand<string> CmdEditJson
        {
            get { return CmdOpenFile; }
        }

        /// <summary>
        /// 清除过滤，即CmdClearForeignKey
        /// </summary>
        DelegateCommand CmdClear
        {
            get { return CmdClearForeignKey; }
        }

        /// <summary>
        /// 连接树刷新时使用的标记
        /// </summary>
        public bool IsRaiseFileSave { get; set; }

        /// <summary>
        /// 连接树选中节点：数据库显示它的表，表显示它的字段
        /// </summary>
        internal void ShowTreeSelected(object item)
        {
            // CurrentDbTreebase and CurrenrDatabaseInfo are refreshed from the connection tree
            // first. A table shows its fields, with the field filter applied at once, and a
            // database shows its tables. Any other item leaves the grid as it was.
            InitCurrentDbTreebase();
            switch (item)
            {
                case TableInfo table:
                    dgMain.ItemsSource = table.LisFields;
                    FilterTextFieldVisibility = Visibility.Visible;
                    OnFilterTextFieldChanged();
                    break;
                case DatabaseInfo database:
                    dgMain.ItemsSource = database.LisTableInfos;
                    FilterTextTableVisibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 按名称过滤连接的数据库
        /// </summary>
        void OnFilterTextByDbChanged()
        {
            // Installs a filter on the default collection view of each connection's database list,
            // so every control bound to that view filters at once. The view does not re-filter
            // when the text changes, so this has to run again after each change.
            foreach (var dbInfo in SaveInfoMation.DbInfoBases)
                CollectionViewSource.GetDefaultView(dbInfo.AdapterInfoMation.DbAllInfos).Filter = o => IsMatch(((DatabaseInfo)o).DbName, FilterTextByDb);
        }

        /// <summary>
        /// 按名称过滤数据库中的表和视图
        /// </summary>
        void OnFilterTextTableChanged()
        {
            // Same for table lists: every table-type group of every database of every connection
            // gets a table-name filter.
            foreach (var tableType in SaveInfoMation.DbInfoBases.SelectMany(d => d.AdapterInfoMation.DbAllInfos).SelectMany(d => d.ObsTableTypes))
                CollectionViewSource.GetDefaultView(tableType.ObsTables).Filter = o => IsMatch(((TableInfo)o).TableName, FilterTextTable);
        }

        /// <summary>
        /// 按列名过滤表格中的字段
        /// </summary>
        void OnFilterTextFieldChanged()
        {
            // Applies only when the grid shows a List of FieldInfo, as ShowTreeSelected sets for a
            // table; any other source stays unfiltered.
            if (dgMain.ItemsSource is List<DbModels.FieldInfo> fields)
                CollectionViewSource.GetDefaultView(fields).Filter = o => IsMatch(((DbModels.FieldInfo)o).ColName, FilterTextField);
        }

        static bool IsMatch(string name, string filter)
        {
            // An empty filter matches everything. Otherwise this is a case-insensitive substring
            // test, with a null name treated as empty. For example, filter ord matches Orders and
            // userOrd.
            return string.IsNullOrEmpty(filter) || (name ?? string.Empty).IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// 手动指定外键：开始编辑外键列时字段还没有外键则新建一个
        /// </summary>
        internal void BeginEditForeignKey(DbModels.FieldInfo field)
        {
            // IsNotManual false marks the key as entered by hand; an existing key is kept as it
            // is.
            if (field.ForeignKey == null)
                field.ForeignKey = new ForeignKey { IsNotManual = false };
        }

        /// <summary>
        /// 手动指定外键结束：没有参考表时去掉外键，否则标记为手动指定并记住
        /// </summary>
        internal void EndEditForeignKey(DbModels.FieldInfo field)
        {
            // Without a referenced table name, the blank key made by BeginEditForeignKey is
            // dropped again, so entering and leaving the cell without a choice leaves the field
            // unchanged.
            if (field.ForeignKey == null)
                return;
            if (string.IsNullOrEmpty(field.ForeignKey.ReferencedTableVame))
            {
                field.ForeignKey = null;
                return;
            }
            // A kept key checks the field and, when CurrentDbTreebase (last set by
            // ShowTreeSelected) is a table, that table as well. The keys are then saved for the
            // adapter of the selected connection.
            field.ForeignKey.IsNotManual = false;
            field.IsChecked = true;
            var table = CurrentDbTreebase as TableInfo;
            if (table != null)
                table.IsChecked = true;
            var dbInfo = GetSelectDbInfo();
            if (dbInfo != null)
                SaveLastForeignKeyHelper.SaveForestKeyToDb(dbInfo.AdapterInfoMation);
        }

        protected override void OnViewLoaded()
        {
            // Start-up order: heartbeat, filter boxes, then the docking layout restored from
            // SaveInfoMation, then the connection tree and menus, the last template folder,
            // ObsFiles and the login state. For an empty remembered folder, the InitObsFiles call
            // here is the only one.
            base.OnViewLoaded();
            this.InitHeart();
            this.InitFilterVisility();
            this.RestoreLayout();
            this.treeViewConns.BindingItems(SaveInfoMation.DbInfoBases);
            this.InitMenuConnectorAndExpandAll();
            this.ReStoreLastOpenFile(userSetting.LastOpenDir);
            this.InitObsFiles();
            this.AutoLogin();
        }

        private void InitHeart()
        {
            // The timer is kept only in a local variable. A running DispatcherTimer stays
            // referenced by its Dispatcher, so it keeps ticking for the life of the UI thread.
            var timer = new System.Windows.Threading.DispatcherTimer();
            timer.Tick += Timer_Tick;
            // Every 5 seconds the heartbeat keeps the logged-in user's session.
            timer.Interval = TimeSpan.FromSeconds(5);
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // No user, no request. Each tick with a user starts one Heart call on the thread pool
            // without waiting for it, so slow calls can overlap.
            if (VipHelper.User != null)
                Task.Run(() => DbModels.NetWorks.UserClient.Heart());
        }

        /// <summary>
        /// Reads CurrentDbTreebase, so InitCurrentDbTreebase must run first; a null selection gives
        /// a null adapter.
        /// </summary>
        void InitCurrentAdapter()
        {
            // 当前连接为选中节点所在的连接
            this.CurrentAdapterInfo = this.CurrentDbTreebase?.GetSuperTree<DbInfoBase>()?.AdapterInfoMation;
        }

        protected override void OnViewClosing()
        {
            base.OnViewClosing();
            // The layout is stored in two places: in the named layout file when one is in use, and
            // as XML text through SaveDockManagerToDb, which RestoreLayout reads back at the next
            // start.
            if (!string.IsNullOrEmpty(userSetting.LastOpenLayoutPath))
                SaveLastLayout();
            var layout = new StringWriter();
            new XmlLayoutSerializer(DockingManager).Serialize(layout);
            SaveInfoMation.SaveDockManagerToDb(layout.ToString());
        }

        /// <summary>
        /// 恢复上次关闭时的布局
        /// </summary>
        void RestoreLayout()
        {
            // With no stored layout, the docking manager keeps the layout it already has.
            var layout = SaveInfoMation.RestoreDockManager();
            if (layout != null)
                new XmlLayoutSerializer(DockingManager).Deserialize(new StringReader(layout));
        }

        void DeleteTempFiles()
        {
        }

        /// <summary>
        /// 连接信息
        /// </summary>
        public SaveConnInfo SaveInfoMation { get; set; }

        /// <summary>
        /// 当前适配器信息
        /// </summary>
        public AdapterInfo CurrentAdapterInfo { get; set; }

        /// <summary>
        /// 当前数据库文件夹
        /// </summary>
        public TreeBase CurrentDbTreebase { get; set; }

        /// <summary>
        /// 当前數據庫信息类
        /// </summary>
        public DatabaseInfo CurrenrDatabaseInfo { get; set; }

        /// <summary>
        /// 观察者
        /// </summary>
        public ObservableCollection<FileInfomation> ObsFiles { get; set; }

        /// <summary>
        /// 当前文件
        /// </summary>
        public FileInfomation CurrentFileInfomation { get; set; }

        /// <summary>
        /// 修改模板的命令
        /// </summary>
        DelegateCommand cmdModifyTemplate;

        /// <summary>
        /// 修改模板的命令
        /// </summary>
        public DelegateCommand CmdModifyTemplate =>
            cmdModifyTemplate ?? (cmdModifyTemplate = new DelegateCommand(ExecuteCmdModifyTemplate));

        void ExecuteCmdModifyTemplate()
        {
            // Passes the current file to the shared dialog with the copy title;
            // ShowAddFileOrDirWin works on a new object built from its path.
            ShowAddFileOrDirWin("复制文件或项目", CurrentFileInfomation);
        }

        /// <summary>
        /// Only a missing file is created, with the model template code, after which the user is
        /// offered to open it with the default program. An existing file is left untouched and no
        /// question is asked.
        /// </summary>
        void CheckIsHasFile(string basepath, string filename)
        {
            var file = Path.Combine(basepath, filename);
            if (!File.Exists(file))
            {
                using (var stream = File.CreateText(file))
                {
                    stream.BaseStream.Write(FileOpts.Default.GetHulueceAssemberModelTemplateCode("Model Template"));
                }
                if (MsgBox.Question("模板文件" + file) == true)
                {
                    NativeMethords.OpenFileDefaultAppOpen(file);
                }
            }
        }

        /// <summary>
        /// 折叠全部
        /// </summary>
        DelegateCommand<string> cmdShrinkAll;

        /// <summary>
        /// 折叠全部
        /// </summary>
        public DelegateCommand<string> CmdShrinkAll =>
            cmdShrinkAll ?? (cmdShrinkAll = new DelegateCommand<string>(ExecuteCmdShrinkAll));

        void ExecuteCmdShrinkAll(string parameter)
        {
            ExpandTreeAll(false);
        }

        /// <summary>
        /// 折叠所选
        /// </summary>
        DelegateCommand<string> cmdShrinkCurrent;

        /// <summary>
        /// 折叠所选
        /// </summary>
        public DelegateCommand<string> CmdShrinkCurrent =>
            cmdShrinkCurrent ?? (cmdShrinkCurrent = new DelegateCommand<string>(ExecuteCmdShrinkCurrent));

        void ExecuteCmdShrinkCurrent(string parameter)
        {
            ExpandTree(false);
        }

        /// <summary>
        /// Selects the file node and then walks up through Base to the top. Each TreeBase
        /// ancestor's IsExpanded is set to expanded, and FileExpanded is toggled on FileInfomation
        /// ancestors whose state differs. The file itself is only selected.
        /// </summary>
        internal static void ExpandFile(FileInfomation fileInfomation, bool expanded)
        {
            fileInfomation.IsSelected = true;
            fileInfomation.Select = true;
            var root = fileInfomation.Base;
            while (root != null)
            {
                if (root is TreeBase treb)
                {
                    if (!treb.IsExpanded && expanded)
                        treb.IsExpanded = true;
                    else if (treb.IsExpanded && !expanded)
                        treb.IsExpanded = false;
                }
                if (root is FileInfomation file)
                {
                    if (file.FileExpanded != expanded)
                        file.ToggleExpand();
                }
                root = root.Base;
            }
        }

        /// <summary>
        /// 展开全部
        /// </summary>
        DelegateCommand<string> cmdExpandAll;

        /// <summary>
        /// 展开全部
        /// </summary>
        public DelegateCommand<string> CmdExpandAll =>
            cmdExpandAll ?? (cmdExpandAll = new DelegateCommand<string>(ExecuteCmdExpandAll));

        void ExecuteCmdExpandAll(string parameter)
        {
            ExpandTreeAll(true);
        }

        /// <summary>
        /// Works on the connection tree only: connections, their databases and each database's
        /// table-type groups. Tables and fields keep their state.
        /// </summary>
        void ExpandTreeAll(bool expand)
        {
            foreach (var dbInfo in SaveInfoMation.DbInfoBases)
            {
                dbInfo.IsExpanded = expand;
                foreach (var database in dbInfo.AdapterInfoMation.DbAllInfos)
                {
                    database.IsExpanded = expand;
                    foreach (var tableType in database.ObsTableTypes)
                        tableType.IsExpanded = expand;
                }
            }
        }

        /// <summary>
        /// 展开所选
        /// </summary>
        DelegateCommand<string> cmdExpandCurrent;

        /// <summary>
        /// 展开所选
        /// </summary>
        public DelegateCommand<string> CmdExpandCurrent =>
            cmdExpandCurrent ?? (cmdExpandCurrent = new DelegateCommand<string>(ExecuteCmdExpandCurrent));

        void ExecuteCmdExpandCurrent(string parameter)
        {
            ExpandTree(true);
        }

        /// <summary>
        /// 展开树型
        /// </summary>
        void ExpandTree(bool expanded)
        {
            // The node comes from the connection tree. A null selection reaches the callback as
            // null, matches neither branch and changes nothing. Any TreeBase takes the first
            // branch.
            Action<IExpandable> callback = v =>
            {
                if (v is TreeBase)
                {
                    v.IsExpanded = expanded;
                }
                else if (v is FileInfomation file)
                {
                    if (file.FileExpanded != expanded)
                        file.ToggleExpand();
                }
            };
            // Only the currently selected node is changed; ExpandTreeAll changes the whole tree.
            callback(this.FindTreeSelectd() as TreeBase);
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        DelegateCommand cmdCloseConenction;

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public DelegateCommand CmdCloseConenction =>
            cmdCloseConenction ?? (cmdCloseConenction = new DelegateCommand(ExecuteCmdCloseConenction));

        void ExecuteCmdCloseConenction()
        {
            // With no selected connection, nothing is closed.
            GetSelectDbInfo()?.AdapterInfoMation.CloseDb();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        DelegateCommand cmdRefresh;

        /// <summary>
        /// 刷新
        /// </summary>
        public DelegateCommand CmdRefresh =>
            cmdRefresh ?? (cmdRefresh = new DelegateCommand(ExecuteCmdRefresh, CanExecuteCmdRefresh)
                .ObservesProperty(() => IsRaiseFileSave));

        /// <summary>
        /// 刷新
        /// </summary>
        bool CanExecuteCmdRefresh()
        {
            // CmdRefresh re-queries this through ObservesProperty whenever IsRaiseFileSave raises
            // a change; the answer is true in every case.
            return true;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        void ExecuteCmdRefresh()
        {
            this.InitDbs();
        }

        /// <summary>
        /// 打开文件夹
        /// </summary>
        DelegateCommand cmdOpenDb;

        /// <summary>
        /// 打开文件夹
        /// </summary>
        public DelegateCommand CmdOpenDb =>
            cmdOpenDb ?? (cmdOpenDb = new DelegateCommand(ExecuteCmdOpenDb));

        void ExecuteCmdOpenDb()
        {
            OpenDb(GetSelectDbInfo());
        }

        public void InitDbs()
        {
            // Reloads the selected connection. Its adapter is closed, then OpenDb reads it again
            // and sets IsOpened only when GetDbData succeeds.
            var dbInfo = GetSelectDbInfo();
            if (dbInfo == null)
                return;
            dbInfo.AdapterInfoMation.CloseDb();
            OpenDb(dbInfo);
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        public DelegateCommand<string> CmdOpenFile =>
            cmdOpenFile ?? (cmdOpenFile = new DelegateCommand<string>(ExecuteCmdOpenFile, CanCmdOpenFile));

        DelegateCommand<string> cmdOpenFile;

        /// <summary>
        /// 判断是否可以打开
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool CanCmdOpenFile(string param)
        {
            return true;
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        void ExecuteCmdOpenFile(string param)
        {
            //编辑文件
            switch (param)
            {
                // The template case opens the file in a document tab. The JSON case gives a file
                // without config an empty LmdMap config and opens the map editor. Both mark the
                // file ToSave, and any other parameter does nothing.
                case "编辑模板":
                    OpenFile(this.CurrentFileInfomation);
                    break;
                case "编辑JSON":
                    CurrentFileInfomation.ToSave = true;
                    CurrentFileInfomation.FileConfig = CurrentFileInfomation.FileConfig ?? new LmdMap_Config_Class() { InTextLmd = null };
                    EditMap(CurrentFileInfomation);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// 查看地图
        /// </summary>
        DelegateCommand cmdOpenMap;

        /// <summary>
        /// 查看地图
        /// </summary>
        public DelegateCommand CmdOpenMap =>
            cmdOpenMap ?? (cmdOpenMap = new DelegateCommand(ExecuteCmdOpenMap, CanExecuteCmdOpenMap));

        void ExecuteCmdOpenMap()
        {
            EditMap(CurrentFileInfomation);
        }

        /// <summary>
        /// 查看地图
        /// </summary>
        bool CanExecuteCmdOpenMap()
        {
            return true;
        }

        /// <summary>
        /// 打开文件夹
        /// </summary>
        DelegateCommand<string> cmdViewDir;

        /// <summary>
        /// 打开文件夹
        /// </summary>
        public DelegateCommand<string> CmdViewDir =>
            cmdViewDir ?? (cmdViewDir = new DelegateCommand<string>(ExecuteCmdViewDir));

        void ExecuteCmdViewDir(string parameter)
        {
            //检查文件存在性
            //打开文件夹
            switch (parameter)
            {
                // The output case opens only an existing output folder. The template case prefers
                // the remembered LastOpenDir and falls back to the Root folder of the first
                // ObsFiles entry. Nothing opens when ObsFiles is null or neither folder exists.
                case "范围":
                    if (string.IsNullOrEmpty(UserSetting.Instance.OutPutDir))
                        return;
                    if (Directory.Exists(UserSetting.Instance.OutPutDir))
                        ProcessHelper.DoStart(UserSetting.Instance.OutPutDir);
                    break;
                case "模板":
                    {
                        if (this.ObsFiles == null)
                            return;
                        var fileinfo = this.ObsFiles.FirstOrDefault();
                        if (Directory.Exists(userSetting.LastOpenDir))
                        {
                            ProcessHelper.DoStart(userSetting.LastOpenDir);
                        }
                        else if (fileinfo != null)
                        {
                            if (Directory.Exists(fileinfo.Root.File))
                            {
                                ProcessHelper.DoStart(fileinfo.Root.File);
                            }
                        }
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// 打开文件内容
        /// </summary>
        void OpenFile(FileInfomation currentFileInfomation)
        {
            // ToSave is set first. If an editor already shows this node, IsOpend activates it and
            // nothing else happens. Otherwise the first document pane of the root panel receives
            // the editor, so at least one such pane must exist.
            currentFileInfomation.ToSave = true;
            //检查是否已经打开文件
            var layoutDocumentPanes = xLayoutRoot.RootPanel.Children.OfType<LayoutDocumentPane>().ToList();
            if (IsOpend(layoutDocumentPanes, currentFileInfomation))
            {
                return;
            }
            //打开布局 
            var layout = layoutDocumentPanes[0];
            GridEditor editor;
            // When a child with this file's id exists but is not a GridEditor, a new editor is
            // built and added. When it is a GridEditor, it is reused.
            var find = layout.FindChildById("FileInfomationEditor" + currentFileInfomation.FilesId);
            if (find != null)
            {
                if (!(find is GridEditor found))
                {
                    // Each case calls InitlizeEditor on the config as its own type, with a
                    // delegate that returns this node. FileConfig is then replaced by the config
                    // the editor creates, and LayoutEditorChanged refreshes command state.
                    switch (currentFileInfomation.FileConfig)
                    {
                        case TemplateEngine.TemplateConfig tem: editor = tem.InitlizeEditor(() => currentFileInfomation); break;
                        case AvalonEditFileConfig aval: editor = aval.InitlizeEditor(() => currentFileInfomation); break;
                        case LmdMap_Config_Class lmdmap: editor = lmdmap.InitlizeEditor(() => currentFileInfomation); break;
                        default: editor = currentFileInfomation.FileConfig.InitlizeEditor(() => currentFileInfomation); break;
                    }
                    currentFileInfomation.FileConfig = editor.CreateFileConfig(currentFileInfomation, 0);
                    editor.LayoutEditorChanged += (s, e) =>
                    {
                        RaisedCommand();
                    };

                    // editor.Parent is the layout item that holds the editor; that item, not the
                    // editor itself, goes into the pane.
                    layoutDocumentPanes[0].Children.Add(editor.Parent);
                    editor.IsActive = true;
                    editor.IsSelected = true;
                }
                else
                {
                    // 文件的节点重建过：打开的编辑器改记新节点，切到前面
                    found.Tag = currentFileInfomation;
                    found.IsActive = true;
                    found.IsSelected = true;
                }
            }
            else
            {
                switch (currentFileInfomation.FileConfig)
                {
                    case TemplateEngine.TemplateConfig tem: editor = tem.InitlizeEditor(() => currentFileInfomation); break;
                    case AvalonEditFileConfig aval: editor = aval.InitlizeEditor(() => currentFileInfomation); break;
                    case LmdMap_Config_Class lmdmap: editor = lmdmap.InitlizeEditor(() => currentFileInfomation); break;
                    default: editor = currentFileInfomation.FileConfig.InitlizeEditor(() => currentFileInfomation); break;
                }
                editor.LayoutEditorChanged += (s, e) =>
                {
                    RaisedCommand();
                };

                // The same steps as the branch above, except that the change handler is attached
                // before the config is replaced.
                currentFileInfomation.FileConfig = editor.CreateFileConfig(currentFileInfomation, 0);
                layoutDocumentPanes[0].Children.Add(editor.Parent);
                editor.IsActive = true;
                editor.IsSelected = true;
            }
        }

        /// <summary>
        /// Matches on Tag reference equality with the node object. As a side effect, the first
        /// matching editor is activated and selected. Empty or null child lists are skipped.
        /// </summary>
        private bool IsOpend(List<LayoutDocumentPane> layoutDocumentPanes, FileInfomation fileinfo)
        {
            foreach (var item in layoutDocumentPanes)
            {
                if (item.Children == null)
                    continue;
                if (item.Children.Count == 0)
                    continue;
                foreach (var editor in item.Children)
                {
                    if (editor.Content is GridEditor grid)
                    {
                        if (grid.Tag == fileinfo)
                        {
                            grid.IsActive = true;
                            grid.IsSelected = true;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 新建模板 
        /// </summary>
        DelegateCommand cmdAddTemlpateFile;

        /// <summary>
        /// 新建模板 
        /// </summary>
        public DelegateCommand CmdAddTemlpateFile =>
            cmdAddTemlpateFile ?? (cmdAddTemlpateFile = new DelegateCommand(ExecuteCmdAddTemlpateFile, CanExecuteCmdAddTemlpateFile));

        void ExecuteCmdAddTemlpateFile()
        {
            ShowAddFileOrDirWin("新建文件", null);
        }

        /// <summary>
        /// 新建模板 
        /// </summary>
        bool CanExecuteCmdAddTemlpateFile()
        {
            return true;
        }

        /// <summary>
        /// 修改文件属性
        /// </summary>
        DelegateCommand<string> cmdAddFolder;

        /// <summary>
        /// 修改文件属性
        /// </summary>
        public DelegateCommand<string> CmdAddFolder =>
            cmdAddFolder ?? (cmdAddFolder = new DelegateCommand<string>(ExecuteCmdAddFolder));

        void ExecuteCmdAddFolder(string parameter)
        {
            ShowAddFileOrDirWin(parameter, null);
        }

        /// <summary>
        /// 修改文件属性
        /// </summary>
        DelegateCommand<string> cmdModifyName;

        /// <summary>
        /// 修改文件属性
        /// </summary>
        public DelegateCommand<string> CmdModifyName =>
            cmdModifyName ?? (cmdModifyName = new DelegateCommand<string>(ExecuteCmdModifyName));

        void ExecuteCmdModifyName(string parameter)
        {
            ShowAddFileOrDirWin(parameter, CurrentFileInfomation);
        }

        /// <summary>
        /// 新建、改名、复制文件或目录：file为空时在选中的目录（或根目录）下新建，否则对file操作；完成后刷新所在目录
        /// </summary>
        void ShowAddFileOrDirWin(string title, FileInfomation file)
        {
            // The folder is the parent folder of file, else of the current file, else the tree
            // root; with none of these, nothing happens. For an existing file, the folder becomes
            // its ParentItem when that is set, and the dialog gets a fresh FileInfomation built
            // from its full path rather than the tree node object.
            var folder = (file ?? CurrentFileInfomation)?.FindParentFolder() ?? TopItem;
            if (folder == null)
                return;
            if (file != null)
            {
                folder = file.ParentItem ?? folder;
                file = FileInfomation.Create(file.FullPath);
            }
            var win = new AddFileOrDirWin();
            var viewModel = win.DataContext as AddFileOrDirWinViewModel;
            viewModel.FileInfo = file ?? new FileInfomation { FilePath = folder.FullPath };
            // For a new item the title decides: only the new-file title means a file, and any
            // other title means a directory. For an existing item, its own Type decides.
            viewModel.IsFile = file == null ? title == "新建文件" : file.Type == FileType.File;
            viewModel.AddToPathFile = folder.FullPath;
            viewModel.Title = title;
            win.ShowD();
            // The folder's children are re-read from disk after the dialog closes, whatever its
            // result, and ObsFiles is rebuilt.
            folder.RenderChildItems(folder, folder.FullPath);
            InitObsFiles();
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        DelegateCommand cmdDeleteFile;

        /// <summary>
        /// 删除文件
        /// </summary>
        public DelegateCommand CmdDeleteFile =>
            cmdDeleteFile ?? (cmdDeleteFile = new DelegateCommand(ExecuteCmdDeleteFile, CanExecuteCmdDeleteFile));

        void ExecuteCmdDeleteFile()
        {
            // The view's window is the owner of the confirmation box.
            DeleteFile(ViewFromView, CurrentFileInfomation);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        internal bool DeleteFile(Window win, FileInfomation fileInfomation, bool isTiXi = true)
        {
            if (fileInfomation == null)
                return false;
            // On true, the file on disk goes first (a missing file is skipped), then the node
            // leaves its parent, then the file commands are refreshed. Returns whether the
            // deletion happened, and null fileInfomation gives false without asking.
            var result = MsgBox.Question("确定删除当前文件么？", win);
            if (result == true)
            {
                var path = fileInfomation.File;
                if (File.Exists(path))
                    File.Delete(path);
                //遍歷父節點的子節點，將自已排除
                fileInfomation.DeleteFile();
                RaiseFileCommand();

                return true;
            }
            else
            {
                return false;
            }
        }

        internal void RaiseFileCommand()
        {
            // The command target is the TreeView the file context menu was placed on. When
            // PlacementTarget is not a TreeView, the item's current CommandTarget is kept. The add
            // and delete commands are reassigned to their items with that target.
            var dpFile = (this.miAddTemlpateFile.Parent as ContextMenu).PlacementTarget as TreeView;
            IInputElement target;
            if (dpFile == null)
            {
                target = this.miAddTemlpateFile.CommandTarget;
            }
            else
            {
                target = dpFile;
            }
            this.CmdTemFile.RaiseCanExecuteChanged();
            this.miAddTemlpateFile.Command = this.CmdTemFile;
            this.miAddTemlpateFile.CommandTarget = target;

            this.CmdDeleteFile.RaiseCanExecuteChanged();
            miDelFile.Command = this.CmdDeleteFile;
            miDelFile.CommandTarget = target;

            this.CmdModifyName.RaiseCanExecuteChanged();

            // CmdEditTemplate and CmdEditJson are the same CmdOpenFile object, so its change is
            // raised twice.
            this.CmdEditTemplate.RaiseCanExecuteChanged();
            this.CmdEditJson.RaiseCanExecuteChanged();

            this.CmdClear.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        bool CanExecuteCmdDeleteFile()
        {
            return true;
        }

        /// <summary>
        /// 执行生成代码
        /// </summary>
        DelegateCommand cmdPlGenerateCode;

        /// <summary>
        /// 执行生成代码
        /// </summary>
        public DelegateCommand CmdPlGenerateCode =>
            cmdPlGenerateCode ?? (cmdPlGenerateCode = new DelegateCommand(ExecuteCmdPlGenerateCode, CanExecuteCmdPlGenerateCode));

        /// <summary>
        /// 执行生成代码
        /// </summary>
        void ExecuteCmdPlGenerateCode()
        {
            // With a null or empty ObsFiles only a warning appears. The view model is a shared
            // instance. The connection-tree selection is read into CurrentDbTreebase and then the
            // adapter, and both go to the view model before AfterShow and the modal window.
            if (this.ObsFiles == null || this.ObsFiles.Count == 0)
            {
                MsgBox.Warn("没有文件");
                return;
            }
            var viewModel = PlGeneratorCodeWinViewModel.GetInstance();
            this.InitCurrentDbTreebase();
            this.InitCurrentAdapter();
            viewModel.ObsFiles = this.ObsFiles;
            InitCurrentDbTreebase(viewModel);
            // With no selection, ConnetionName keeps the value the shared instance already had.
            // With a selection, a DbInfoBase must exist above the node.
            if (CurrentDbTreebase != null)
                viewModel.ConnetionName = CurrentDbTreebase.GetSuperTree<DbInfoBase>().Name;
            viewModel.AfterShow();
            // 设置完成后显示
            viewModel.Win.ShowD();
        }

        void InitCurrentDbTreebase(PlGeneratorCodeWinViewModel viewModel)
        {
            // 没有选中的节点时不设置连接和数据库
            if (this.CurrentDbTreebase == null)
                return;

            // The view model's CurrentDbTreebase receives the database above the selected node,
            // not the node itself. DbName joins the database name and the node's PopName with a
            // dot: database shop and node orders give shop.orders, and with no database above the
            // node it starts with just the dot.
            viewModel.CurrentDbTreebase = CurrenrDatabaseInfo;
            viewModel.Adpater = CurrentAdapterInfo;
            viewModel.DbName = CurrenrDatabaseInfo?.Name + "." + this.CurrentDbTreebase.PopName;
        }

        void InitCurrentDbTreebase()
        {
            // A selection that is not a TreeBase gives null for both the node and its database.
            this.CurrentDbTreebase = FindTreeSelectd() as TreeBase;
            CurrenrDatabaseInfo = CurrentDbTreebase?.GetSuperTree<DatabaseInfo>();
        }

        bool CanExecuteCmdPlGenerateCode()
        {
            return true;
        }

        DelegateCommand cmdRefreshFolder;

        public DelegateCommand CmdRefreshFolder =>
            cmdRefreshFolder ?? (cmdRefreshFolder = new DelegateCommand(ExecuteCmdRefreshFolder));

        void ExecuteCmdRefreshFolder()
        {
            // Re-reads the root folder's children from disk, then reopens the remembered folder,
            // which empties and rebinds the file tree and rebuilds the history and ObsFiles.
            TopItem?.RenderChildItems(TopItem, TopItem.FullPath);
            ReStoreLastOpenFile(userSetting.LastOpenDir);
        }

        private void RefreshFolder()
        {

        }

        /// <summary>
        /// 清除
        /// </summary>
        DelegateCommand cmdClearForeignKey;

        /// <summary>
        /// 清除
        /// </summary>
        public DelegateCommand CmdClearForeignKey =>
            cmdClearForeignKey ?? (cmdClearForeignKey = new DelegateCommand(ExecuteCmdClearForeignKey));

        void ExecuteCmdClearForeignKey()
        {
            // SelectedIndex -1 clears the selection in the filter box that SetCallBack reads
            // through its Text.
            cbForeignKey.SelectedIndex = -1;
        }

        /// <summary>
        /// 复制布局路径
        /// </summary>
        DelegateCommand cmdCopyLayoutPath;

        /// <summary>
        /// 复制布局路径
        /// </summary>
        public DelegateCommand CmdCopyLayoutPath =>
            cmdCopyLayoutPath ?? (cmdCopyLayoutPath = new DelegateCommand(ExecuteCmdCopyLayoutPath, CanExecuteCmdCopyLayoutPath));

        bool CanExecuteCmdCopyLayoutPath()
        {
            return true;
        }

        void ExecuteCmdCopyLayoutPath()
        {
            // Copies the template-folder history joined with commas: C:\a and C:\b give C:\a,C:\b.
            // A null history copies nothing.
            if (this.LastOpenDirHis == null)
                return;
            var res = string.Join(",", this.LastOpenDirHis);
            res.ToClipboard();
        }
    }
}
