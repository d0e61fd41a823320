/*
 * A WPF control that shows a tree of FileInfomation items from ObsFiles, tracks the last selected
 * file in SelectItem and lets the user tick files, expand or collapse nodes and bulk-select
 * through right-click menus. On Loaded it looks up the TreeView named treeViewFiles among its
 * children, hooks selection and right-click to it, and builds two context menus. Both menus fill
 * their items each time they open and empty them on close. The menu items run lazily created
 * commands that call DataTemplateHelper on the tree or rewrite IsChecked across ObsFiles. Checkbox
 * handlers let the CanCheckRunAfter subscriber veto a tick and report ticks and unticks through
 * CheckAfter and UnCheckAfter. The isbusy flag links the Checked and Unchecked handlers.
 */
namespace CodeGeneration.UserControls
{
    using DbModels;
    using Prism.Commands;
    using DbModels.TemplateInfos;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using LYPUtils;

    /// <summary>
    /// SelectFileinfomationTreeViewUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class SelectFileinfomationTreeViewUserControl : UserControl
    {
        /// <summary>
        /// Setup waits for Loaded because the TreeView is found by searching this control's
        /// children rather than through a field.
        /// </summary>
        public SelectFileinfomationTreeViewUserControl()
        {
            InitializeComponent();
            
            Loaded += SelectFileinfomationTreeViewUserControl_Loaded;
            
        }

        /// <summary>
        /// WPF can raise Loaded more than once. A non-null treeViewFiles marks setup as done, so
        /// the handlers and menus are made once. If the TreeView was not found, the next Loaded
        /// searches again and builds both menus anew.
        /// </summary>
        void SelectFileinfomationTreeViewUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (treeViewFiles == null)
            {
                InitTreeView();
                InitContextMenu();
                InitSelectAllContextMenu();
            }
        }

        #region 树形结构

        /// <summary>
        /// Set only in InitTreeView, after its handlers are attached. Null means the TreeView has
        /// not been found, and the tree commands return early in that case.
        /// </summary>
        private TreeView treeViewFiles { get; set; }

        private void InitTreeView() 
        {
            // The search is by the name treeViewFiles. When nothing matches, no handlers are
            // attached and the property stays null.
            var treeview = DataTemplateHelper.FindChild<TreeView>(this, "treeViewFiles");
            if (treeview!=null)
            {
                treeview.SelectedItemChanged += TreeViewFiles_SelectedItemChanged;
                treeview.PreviewMouseRightButtonDown += treeViewFiles_PreviewMouseRightButtonDown;
                treeViewFiles = treeview;
            }
        }

        /// <summary>
        /// Copies the selection into SelectItem only when the new item is a FileInfomation. A null
        /// or other item leaves SelectItem unchanged, so CmdSelect and CmdNotSelect act on the last
        /// file that was selected.
        /// </summary>
        private void TreeViewFiles_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
           FileInfomation file= e.NewValue as FileInfomation;
           if (file != null)
           {
               
               SelectItem = file;
           }
        }

        #endregion
        #region 选择菜单

        #region 树形菜单是否啟用
        /// <summary>
        /// The getter returns true whatever IsNeedSelectMenuProperty holds, and the setter stores
        /// nothing. XAML bindings work on the dependency property directly, not through this
        /// wrapper.
        /// </summary>
        public bool IsNeedSelectMenu
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        public static readonly DependencyProperty IsNeedSelectMenuProperty =
            DependencyProperty.Register("IsNeedSelectMenu", typeof(bool), typeof(SelectFileinfomationTreeViewUserControl),
            new PropertyMetadata(false));
        #endregion

        #region 是否可以选择文件夹
        /// <summary>
        /// Writes go to IsCanSelectDirProperty, but the getter returns true regardless of the
        /// stored value.
        /// </summary>
        public bool IsCanSelectDir
        {
            get
            {
                return true;
            }
            set
            {
                this.SetValue(IsCanSelectDirProperty, value);
            }
        }
        public static readonly DependencyProperty IsCanSelectDirProperty =
            DependencyProperty.Register("IsCanSelectDir", typeof(bool), typeof(SelectFileinfomationTreeViewUserControl),
            new PropertyMetadata(true));
        #endregion

        #region 是否可以選擇文件
        /// <summary>
        /// 是否可以選擇文件
        /// </summary>
        public bool IsCanSelectFile
        {
            // Returns true regardless of what the setter stored in IsCanSelectFileProperty.
            get
            {
                return true;
            }
            set
            {
                this.SetValue(IsCanSelectFileProperty, value);
            }
        }
        public static readonly DependencyProperty IsCanSelectFileProperty =
            DependencyProperty.Register("IsCanSelectFile", typeof(bool), typeof(SelectFileinfomationTreeViewUserControl),
            new PropertyMetadata(true));
        #endregion

        #region 建立右键菜单
        /// <summary>
        /// 右键菜单
        /// </summary>
        private ContextMenu _contextMenu { get; set; }
        /// <summary>
        /// 选择用的右键菜单
        /// </summary>
        private ContextMenu _contextMenuSelectAll { get; set; }

        /// <summary>
        /// 右键时打开菜单：有树时用树的菜单，否则用选择菜单
        /// </summary>
        private void treeViewFiles_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This handler is attached only in InitTreeView, in the same call that sets
            // treeViewFiles, so when it runs the tree menu is the one chosen.
            var menu = treeViewFiles != null ? _contextMenu : _contextMenuSelectAll;
            if (menu != null)
            {
                menu.PlacementTarget = this;
                menu.IsOpen = true;
                // Marking the preview event handled stops the right-button press from travelling
                // further, so only this menu opens.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 打开选择菜单
        /// </summary>
        void SeelctAllContextMenu()
        {
            // _contextMenuSelectAll is created in InitSelectAllContextMenu, which has to run
            // before this method.
            _contextMenuSelectAll.PlacementTarget = this;
            _contextMenuSelectAll.IsOpen = true;
        }

        /// <summary>
        /// 全部文件设置勾选状态（getCheck由原状态得到新状态）
        /// </summary>
        void SetChecks(System.Func<FileInfomation, bool> getCheck)
        {
            // A null ObsFiles becomes an empty collection, so nothing changes. For inversion, a
            // checked root with one unchecked child ends with the root unchecked and the child
            // checked.
            foreach (var root in ObsFiles ?? new ObservableCollection<FileInfomation>())
            {
                root.IsChecked = getCheck(root);
                // Each item is passed to getCheck before its own IsChecked is overwritten, so the
                // delegate sees that item's state before this pass.
                foreach (var item in root.GetChildren(true))
                {
                    item.IsChecked = getCheck(item);
                }
            }
        }

        void InitSelectAllContextMenu()
        {
            _contextMenuSelectAll = new ContextMenu();
            // The three select items are made on every open and are removed again by the Closed
            // handler, so the menu never holds two copies.
            _contextMenuSelectAll.Opened += (object sender, RoutedEventArgs e) =>
            {
                MenuItem itemSelectAll = new MenuItem();
                itemSelectAll.Header = "全选";
                itemSelectAll.Command = this.CmdSelectAll;
                _contextMenuSelectAll.Items.Add(itemSelectAll);

                MenuItem itemSelectAllNone = new MenuItem();
                itemSelectAllNone.Header = "全不选";
                itemSelectAllNone.Command = this.CmdSelectAllNone;
                _contextMenuSelectAll.Items.Add(itemSelectAllNone);

                MenuItem itemSelectAllInverse = new MenuItem();
                itemSelectAllInverse.Header = "全反选";
                itemSelectAllInverse.Command = this.CmdSelectInverse;
                _contextMenuSelectAll.Items.Add(itemSelectAllInverse);
            };
            _contextMenuSelectAll.Closed += _contextMenuSelectAll_Closed;
        }

        void _contextMenuSelectAll_Closed(object sender, RoutedEventArgs e)
        {
            // The sender is the menu this handler is attached to, which is always
            // _contextMenuSelectAll.
            var m = sender as ContextMenu;
            m.Items.Clear();
        }

        void InitContextMenu()
        {
            _contextMenu = new ContextMenu();
            // The menu's content is decided when it opens, so it reflects the tree selection at
            // that moment.
            _contextMenu.Opened += (object sender, RoutedEventArgs e) =>
            {
                // With no selection, only the whole-tree expand and shrink items appear. With a
                // selection, the menu offers the current-node commands plus the three select-all
                // commands.
                if (treeViewFiles == null || treeViewFiles.SelectedItem == null)
                {
                    MenuItem itemExpandAll = new MenuItem();
                    itemExpandAll.Header = "展开全部";
                    itemExpandAll.Command = CmdExpandAll;
                    _contextMenu.Items.Add(itemExpandAll);

                    MenuItem itemShrinkAll = new MenuItem();
                    itemShrinkAll.Header = "收缩全部";
                    itemShrinkAll.Command = CmdShrinkAll;
                    _contextMenu.Items.Add(itemShrinkAll);
                }
                else
                {
                    MenuItem itemExpendCurrent = new MenuItem();
                    itemExpendCurrent.Header = "展开当前";
                    itemExpendCurrent.Command = CmdExpandCurrent;
                    _contextMenu.Items.Add(itemExpendCurrent);

                    MenuItem itemShrinkCurrent = new MenuItem();
                    itemShrinkCurrent.Header = "收缩当前";
                    itemShrinkCurrent.Command = CmdShrinkCurrent;
                    _contextMenu.Items.Add(itemShrinkCurrent);

                        MenuItem itemSelectAll = new MenuItem();
                        itemSelectAll.Header = "全选";
                        itemSelectAll.Command = this.CmdSelectAll;
                        _contextMenu.Items.Add(itemSelectAll);

                        MenuItem itemSelectAllNone = new MenuItem();
                        itemSelectAllNone.Header = "全不选";
                        itemSelectAllNone.Command = this.CmdSelectAllNone;
                        _contextMenu.Items.Add(itemSelectAllNone);

                        MenuItem itemSelectAllInverse = new MenuItem();
                        itemSelectAllInverse.Header = "全反选";
                        itemSelectAllInverse.Command = this.CmdSelectInverse;
                        _contextMenu.Items.Add(itemSelectAllInverse);
                }
                // This Closed subscription sits inside Opened, so each opening adds one more
                // handler. Every handler clears Items, so the menu is empty before the next Opened
                // rebuilds it.
                _contextMenu.Closed += (object senderClose, RoutedEventArgs eClose) =>
                {
                    var m = senderClose as ContextMenu;
                    m.Items.Clear();
                };
            };

        }
        #endregion

        #region 展开全部
        /// <summary>
        /// Each command is created on first read and cached in its backing field. Every menu
        /// rebuild reuses the same instance.
        /// </summary>
        public DelegateCommand CmdExpandAll
        {
            get
            {
                if (_CmdExpandAll == null)
                {
                    _CmdExpandAll = new DelegateCommand(ExecuteCmdExpandAll);
                }
                return _CmdExpandAll;
            }

        }
        private DelegateCommand _CmdExpandAll;
        private void ExecuteCmdExpandAll()
        {
            // With no TreeView found there is nothing to expand, so the command does nothing.
            if (treeViewFiles == null)
            {
                return;
            }
            // Passes the tree's top-level Items to SetTreeViewItems with true. The shrink commands
            // pass the same kind of collection with false.
            DataTemplateHelper.SetTreeViewItems(treeViewFiles.Items, true);
        }
        #endregion
        #region 展开当前
        public DelegateCommand CmdExpandCurrent
        {
            get
            {
                if (_CmdExpandCurrent == null)
                {
                    _CmdExpandCurrent = new DelegateCommand(ExecuteCmdExpandCurrent);
                }
                return _CmdExpandCurrent;
            }

        }
        private DelegateCommand _CmdExpandCurrent;
        private void ExecuteCmdExpandCurrent()
        {
            // Both a tree and a selected item are required before FindCurrentNode is asked for the
            // node.
            if (treeViewFiles == null || treeViewFiles.SelectedItem == null)
            {
                return;
            }
            var treeviewItemCurrent = treeViewFiles.FindCurrentNode();
            // Only the Items under the current node are passed, not the whole tree.
            DataTemplateHelper.SetTreeViewItems(treeviewItemCurrent.Items, true);
        }
        #endregion
        #region 收缩全部
        public DelegateCommand CmdShrinkAll
        {
            get
            {
                if (_CmdShrinkAll == null)
                {
                    _CmdShrinkAll = new DelegateCommand(ExecuteCmdShrinkAll);
                }
                return _CmdShrinkAll;
            }

        }
        private DelegateCommand _CmdShrinkAll;
        private void ExecuteCmdShrinkAll()
        {
            // Same guard as the expand-all command.
            if (treeViewFiles == null)
            {
                return;
            }
            DataTemplateHelper.SetTreeViewItems(treeViewFiles.Items, false);

        }
        #endregion
        #region 收缩当前
        public DelegateCommand CmdShrinkCurrent
        {
            get
            {
                if (_CmdShrinkCurrent == null)
                {
                    _CmdShrinkCurrent = new DelegateCommand(ExecuteCmdShrinkCurrent);
                }
                return _CmdShrinkCurrent;
            }

        }
        private DelegateCommand _CmdShrinkCurrent;
        private void ExecuteCmdShrinkCurrent()
        {
            if (treeViewFiles == null || treeViewFiles.SelectedItem == null)
            {
                // Same guard as the expand-current command: needs a tree and a selection.
                return;
            }
            var treeviewItemCurrent = treeViewFiles.FindCurrentNode();
            DataTemplateHelper.SetTreeViewItems(treeviewItemCurrent.Items, false);

        }
        #endregion
        #region 全选
        public DelegateCommand CmdSelectAll
        {
            get
            {
                if (_CmdSelectAll == null)
                {
                    _CmdSelectAll = new DelegateCommand(ExecuteCmdSelectAll);
                }
                return _CmdSelectAll;
            }

        }
        private DelegateCommand _CmdSelectAll;
        private void ExecuteCmdSelectAll()
        {
            // Every root in ObsFiles and each item from its GetChildren(true) becomes checked.
            SetChecks(f => true);
        }
        #endregion
        #region 全不选
        public DelegateCommand CmdSelectAllNone
        {
            get
            {
                if (_CmdSelectAllNone == null)
                {
                    _CmdSelectAllNone = new DelegateCommand(ExecuteCmdSelectAllNone);
                }
                return _CmdSelectAllNone;
            }

        }
        private DelegateCommand _CmdSelectAllNone;
        private void ExecuteCmdSelectAllNone()
        {
            // Every root and each item from its GetChildren(true) becomes unchecked.
            SetChecks(f => false);
        }
        #endregion
        #region 选择
        public DelegateCommand CmdSelect
        {
            get
            {
                if (_CmdSelect == null)
                {
                    _CmdSelect = new DelegateCommand(ExecuteCmdSelect);
                }
                return _CmdSelect;
            }

        }
        private DelegateCommand _CmdSelect;
        private void ExecuteCmdSelect()
        {
            // Changes only SelectItem itself, not its children. With no file selected yet, nothing
            // happens.
            if (SelectItem != null)
                SelectItem.IsChecked = true;
        }
        #endregion
        #region 不选择
        public DelegateCommand CmdNotSelect
        {
            get
            {
                if (_CmdNotSelect == null)
                {
                    _CmdNotSelect = new DelegateCommand(ExecuteCmdNotSelect);
                }
                return _CmdNotSelect;
            }

        }
        private DelegateCommand _CmdNotSelect;
        private void ExecuteCmdNotSelect()
        {
            // Clears the tick on SelectItem only. With no file selected yet, nothing happens.
            if (SelectItem != null)
                SelectItem.IsChecked = false;
        }
        #endregion
        #region 反选
        public DelegateCommand CmdSelectInverse
        {
            get
            {
                if (_CmdSelectInverse == null)
                {
                    _CmdSelectInverse = new DelegateCommand(ExecuteCmdSelectInverse);
                }
                return _CmdSelectInverse;
            }

        }
        private DelegateCommand _CmdSelectInverse;
        private void ExecuteCmdSelectInverse()
        {
            // Each item gets the opposite of its own current state, so items that differ before
            // stay different after.
            SetChecks(f => !f.IsChecked);
        }
        #endregion
        #endregion
        #region 选择的内容


        /// <summary>
        /// Set just before a vetoed tick is undone, so the Unchecked event raised by that undo
        /// skips UnCheckAfter. A Checked call that finds the flag set clears it and returns.
        /// </summary>
        private Boolean isbusy = false;

        /// <summary>
        /// Handles a tick in three steps. It ignores a null model, skips once while isbusy is set,
        /// then asks CanCheckRunAfter. When several handlers subscribe, C# uses the last handler's
        /// result. A false answer unticks the file; otherwise CheckAfter is raised.
        /// </summary>
        private void CheckBox_Checked(FileInfomation fileInfomation)
        {
            if (fileInfomation == null)
            {
                return;
            }
            // The flag is consumed here: it goes back to false and this call returns without
            // raising CheckAfter.
            if (isbusy)
            {
                isbusy = false;
                return;
            }
            // 不允许选中时取消勾选
            if (CanCheckRunAfter != null && !CanCheckRunAfter())
            {
                // The flag must be set before IsChecked changes so the Unchecked handler triggered
                // by the change sees it.
                isbusy = true;
                fileInfomation.IsChecked = false;
                return;
            }
            // Reached only when no handler vetoed the tick, or when none is subscribed.
            CheckAfter?.Invoke(fileInfomation);
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The file comes from the checkbox's DataContext. A DataContext that is not a
            // FileInfomation yields null, which the overload ignores.
            FileInfomation model = (sender as CheckBox).DataContext as FileInfomation;
            CheckBox_Checked(model);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // During a vetoed tick's undo, the uncheck is not reported through UnCheckAfter.
            if (isbusy)
            {
                return;
            }
            FileInfomation model = (sender as CheckBox).DataContext as FileInfomation;
            if (model != null)
            {
                UnCheckAfter?.Invoke(model);
            }
        }
        #endregion
        #region 绑定模型
        /// <summary>
        /// Written by the tree's selection handler and read by CmdSelect and CmdNotSelect. Outside
        /// code can also bind or set it.
        /// </summary>
        public FileInfomation SelectItem
        {
            get { return (FileInfomation)GetValue(SelectItemProperty); }
            set { SetValue(SelectItemProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectItem.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectItemProperty =
            DependencyProperty.Register("SelectItem", typeof(FileInfomation), typeof(SelectFileinfomationTreeViewUserControl), new PropertyMetadata(null));

        #region 所有的文件
        /// <summary>
        /// The roots that SetChecks walks. A null value makes the bulk select commands do nothing.
        /// </summary>
        public ObservableCollection<FileInfomation> ObsFiles
        {
            get { return (ObservableCollection<FileInfomation>)GetValue(ObsFilesProperty); }
            set { SetValue(ObsFilesProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ObsFiles.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ObsFilesProperty =
            DependencyProperty.Register("ObsFiles", typeof(ObservableCollection<FileInfomation>), typeof(SelectFileinfomationTreeViewUserControl), new PropertyMetadata(null));
        #endregion
        #endregion
        #region 自定义事件
        /// <summary>
        /// 设置选中状态的正在执行是的委托
        /// </summary>
        public event CanCheckRunAfter CanCheckRunAfter;

        /// <summary>
        /// 支持完成后的操作
        /// </summary>
        public event Action<FileInfomation> CheckAfter;

        /// <summary>
        /// 不支持完成后的操作
        /// </summary>
        public event Action<FileInfomation> UnCheckAfter;
        #endregion
    }
}
