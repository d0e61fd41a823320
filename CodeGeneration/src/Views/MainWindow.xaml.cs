/*
 * Code-behind for the main code-generation window and the connection-manager dialog. The
 * constructor hands the window's named controls to MainWindowViewModel. Loaded then wires
 * commands, context-menu entries, key handlers, the shared Razor engine and DataGrid column
 * styling, and most later work goes to the view model. The template file tree supports delete,
 * cut, copy and paste on disk: cut and copy only record the selected FileInfomation, and paste
 * moves or copies it into a folder, clears the record and reloads the file list. Editor commands
 * act on the GridEditor in the active AvalonDock document, and deleting files closes any editor
 * open on them.
 */
using CodeGeneration.ViewModels;
using DbModels;
using DbModels.TemplateInfos;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using CodeGeneration.UserControls;
using System.IO;
using LYPUtils;
using CodeGeneration.Common;
using GalveLor;
using CodeGeneration.MyEnums;
using CodeGeneration.Views.Yun;
using CodeGeneration.ViewModels.Yun;
using RazorEngine;
using RazorEngine.Configuration;
using RazorEngine.Templating;
using Xceed.Wpf.AvalonDock.Layout;
using LYPUtilsExtends;

namespace CodeGeneration.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MahApps.Metro.Controls.MetroWindow
    {
        #region Members
        bool isbusy = false;

        /// <summary>
        /// Aliases over the XAML-named tree fields; the constructor passes these same controls to
        /// the view model.
        /// </summary>
        private TreeView treeViewConns { get { return _scTreeViewConnections; } set { _scTreeViewConnections = value; } }
        private TreeView treeViewFiles { get { return _scTreeViewFiles; } set { _scTreeViewFiles = value; } }

        /// <summary>
        /// 禁止拖动单元格粘贴
        /// </summary>
        public static RoutedUICommand PasteFormat { get { return _PasteFormat; } set { _PasteFormat = value; } }
        /// <summary>
        /// One static instance owned by the MainWindow type, created when the class is first used.
        /// </summary>
        private static RoutedUICommand _PasteFormat = new RoutedUICommand("PasteFormatCommand", "PasteFormatCommand", typeof(MainWindow));
        public RoutedCommand CmdGenerate { get { return _CmdGenerate; } set { _CmdGenerate = value; } } 
        /// <summary>
        /// Stays null until InitCmdGenerateCmd runs from the Loaded handler.
        /// </summary>
        private RoutedCommand _CmdGenerate;

        #endregion
        #region Constructors

        public MainWindow()
        {
            // Commons.MainWin is set right after InitializeComponent, so the named controls
            // already exist when other code reaches the window through it.
            InitializeComponent();
            DbModels.Commons.MainWin = this;
            // The MysqlExInfos setup runs before the view model is built, so the view model is
            // created after that configuration is in place.
            InitCallBack();
            ViewModel = new MainWindowViewModel
            {
                SaveInfoMation = DbModels.Commons.SaveInfo,
                dgMain = dgMain,
                cbForeignKey = cbForeignKey,
                treeViewConns = treeViewConns,
                treeViewFiles = treeViewFiles,
                muFiles = muFiles,
                muAddRootFolder = muAddRootFolder,
                miAddConnection = miAddConnection,
                MIConnectors = MIConnectors,
                miCollapseAll = miCollapseAll,
                miExpandAll = miExpandAll,
                miLayouts = miLayouts,
                miAddTemlpateFile = miAddTemlpateFile,
                miDelFile = miDelFile,
                dpHis = dpHis,
                dpConnection = dpConnection,
                DockingManager = dockingManager,
            };
            // SetView is called only after every control reference above has been assigned to the
            // view model.
            ViewModel.SetView(this);
        }

        /// <summary>
        /// 主窗体的视图模型
        /// </summary>
        MainWindowViewModel ViewModel { get; }

        /// <summary>
        /// 初始化由配置文件而转移的代码
        /// </summary>
        void InitCallBack()
        {
            //这段代码大部分都是由之前配置文件得来的
            //View的后置代码中配置通常是不予妥洽
            //现过渡性的这样写
            DbModels.MysqlExInfos.InitConfig();
            // InitConfig must run before InitCallBack; the order here keeps that.
            DbModels.MysqlExInfos.InitCallBack();
        }
        #endregion

        #region Methods

        /// <summary>
        /// The steps run in order: the trees are set up first, the file-tree context menu and
        /// Ctrl+G command before the view model builds its menus and layout, and the DataGrid
        /// header callback last.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //初始化 界面控件 如cmb , lbl  txt 等控件
            InitNames();

            //初始化 界面的树型控件和datagrid  绑定数据
            InitTreeViewAndDatagridBinding();

            //树型控件添加按键删除
            InitTreeveiwDelete();

            //配置 Razor 代码生成引擎
            ConfigRazor();

            //初始化DataGrid 一些东西
            InitDataGrid();


        }


        /// <summary>
        /// 初始化 界面控件 如cmb , lbl  txt 等控件
        /// </summary>
        void InitNames()
        {
            // Both assignments store the same controls the properties already return.
            this.treeViewConns = _scTreeViewConnections;
            this.treeViewFiles = _scTreeViewFiles;

        }

        /// <summary>
        /// 初始化 界面的树型控件和datagrid  绑定数据
        /// </summary>
        void InitTreeViewAndDatagridBinding()
        {
            // InitCommand adds Copy, Cut and Paste to the file tree's context menu;
            // InitCmdGenerateCmd binds Ctrl+G; the view model then builds toolbar drop-downs, the
            // add-map menus and the dock layout.
            InitCommand();
            InitCmdGenerateCmd();
            ViewModel.InitToobarDrops();
            ViewModel.InitAddNewMapMenus();
            ViewModel.InitLayout();
        }



        /// <summary>
        /// 树型控件添加按键删除
        /// </summary>
        void InitTreeveiwDelete()
        {
            // PreviewKeyUp lets the window see the Delete key before the tree items handle it.
            treeViewFiles.PreviewKeyUp += TreeViewFiles_PreviewKeyUp;

            treeViewConns.PreviewKeyUp += TreeViewConns_PreviewKeyUp;
        }

        /// <summary>
        /// 树形控件按下删除键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewFiles_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Acts only on the key-up of Delete and only when the selection is a FileInfomation;
            // other selections are ignored.
            if (e.Key == Key.Delete && e.IsDown == false&& treeViewFiles.SelectedItem is FileInfomation item)
            {
              
                // Direct children are deleted before the item itself; DeleteFileFileInfomation
                // deletes only paths inside a CodeTemplates folder, and deleting a directory also
                // removes everything below it.
                if (item.HasChildren)
                {
                    foreach (FileInfomation child in item.SubFileInfomations)
                    {
                        DeleteFileFileInfomation(child);
                    }

                }
                DeleteFileFileInfomation(item);
            }
        }

        private void TreeViewConns_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// 初始化DataGrid 一些东西
        /// </summary>
        void InitDataGrid()
        {
            // InitDgMainTableAndViews casts win to MainWindow to get its callback, so win must be
            // a MainWindow.
            InitDgMainTableAndViews(this, dgMain);

 
        }


        internal static void InitDgMainTableAndViews(Window win, DataGrid dataGrid, XHeaderName[] datagridTablesAndViewHeaderstring = null)
        {
            // SetDgMainHeaderCallBack is handed to DgSetHeader so each generated column can be
            // styled.
            win.DgSetHeader(dataGrid, datagridTablesAndViewHeaderstring, ((MainWindow)win).SetDgMainHeaderCallBack);
        }


        /// <summary>
        /// Only columns whose property is declared on ForeignKey get a cell style; every other
        /// column keeps its default.
        /// </summary>
        private void SetDgMainHeaderCallBack(InitDataGridColumnAfterArgs Args)
        {
            // 外键的列：手动指定的外键显示为绿色
            if (Args.Property.DeclaringType == typeof(ForeignKey))
            {
                // The converter receives two values: the row's ForeignKey.IsNotManual and a
                // constant true.
                var background = new MultiBinding { Converter = new Converts.ConverterNotManualBackground() };
                // FallbackValue true makes a row that has no ForeignKey count as not manual.
                background.Bindings.Add(new Binding("ForeignKey.IsNotManual") { FallbackValue = true });
                background.Bindings.Add(new Binding { Source = true });
                var style = new Style(typeof(DataGridCell));
                // The binding drives the cell's Foreground, so only the text colour changes.
                style.Setters.Add(new Setter(DataGridCell.ForegroundProperty, background));
                Args.Column.CellStyle = style;
            }
        }

        private void dgMain_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Only edits in a column whose SortMemberPath starts with "ForeignKey." on a FieldInfo
            // row are reported to the view model.
            if (e.Row.Item is FieldInfo field && e.Column.SortMemberPath.StartsWith("ForeignKey."))
                ViewModel.BeginEditForeignKey(field);
        }

        private void dgMain_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Runs only when the edit is committed, not cancelled.
            if (e.Row.Item is FieldInfo field && e.EditAction == DataGridEditAction.Commit && e.Column.SortMemberPath.StartsWith("ForeignKey."))
                Dispatcher.BeginInvoke(new Action(() => ViewModel.EndEditForeignKey(field)));
        }
        private void treeViewConns_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Walks up from the clicked element to its TreeViewItem, so right-clicking the text or
            // icon of an item also selects it.
            var treeViewItem = GetParentByTraget<TreeViewItem>((DependencyObject)e.OriginalSource);
            if (treeViewItem != null)
            {
                // The item is selected and focused before the context menu opens, so the menu acts
                // on the item that was clicked.
                treeViewItem.IsSelected = true;
                treeViewItem.Focus();
            }
        }

        private void treeViewConns_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking opens only database nodes; other tree nodes do nothing.
            if (treeViewConns.SelectedItem is DbInfoBase)
                ViewModel.CmdOpenDb.Execute();
        }

        private void dgMain_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The row header shows the row's 1-based position through the
            // ConvertZeroShowDataGridText resource; row 0 is shown as 1.
            e.Row.Header = ((IValueConverter)FindResource("ConvertZeroShowDataGridText")).Convert(e.Row, typeof(object), null, System.Globalization.CultureInfo.CurrentCulture);
        }

        private void treeViewConns_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ViewModel.ShowTreeSelected(e.NewValue);
        }

        private void treeViewFiles_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A selection that is not a FileInfomation clears CurrentFileInfomation to null.
            ViewModel.CurrentFileInfomation = e.NewValue as FileInfomation;
        }




        private void MetroWindow_Activated(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// 用 razor 模版字符串  代码生成工具  进行代码编译操作
        /// </summary>
        void ConfigRazor()
        {
            // Replaces the static Engine.Razor used for all template compilation.
            var config = new TemplateServiceConfiguration();
            config.Debug = false;
            // Templates can use LINQ and generic collections without their own using lines.
            config.Namespaces.Add("System.Linq");
            config.Namespaces.Add("System.Collections.Generic");
            Engine.Razor = RazorEngineService.Create(config);
        }

        /// <summary>
        /// 初始化右键菜单命令
        /// </summary>
        void InitCommand()
        {
            InitTreeViewFilesCommands();
        }

        void InitCmdGenerateCmd()
        {
            // A new RoutedCommand is created each time; its binding is added to the window, so
            // Ctrl+G works anywhere inside it.
            CmdGenerate = new RoutedCommand("CmdGenerate", typeof(MainWindow));
            CmdGenerate.InputGestures.Add(new KeyGesture(Key.G, ModifierKeys.Control));
            var cmdBinding = new CommandBinding(CmdGenerate, CmdGenerate_Executed);
            this.CommandBindings.Add(cmdBinding);
        }

        private void CmdGenerate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Ctrl+G always calls GenerateCallBack with null.
            GenerateCallBack(null);
        }

        #region 代码编辑区域

        /// <summary>
        /// 禁止换行  在 Xceed.Wpf.AvalonDock.Layout.LayoutDocument 
        /// 中冗余这个声明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PasteFormatEnabeld(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is always enabled.
            e.CanExecute = true;
        }

        private void PasteFormatExcuted(object sender, ExecutedRoutedEventArgs e)
        {
            List<string> lineList = new List<string>();
            // Only .txt files are offered.
            var dia = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "txt file(*.txt)|*.txt;"
            };
            // The editor is read from the active dock document before the dialog opens.
            var gridEditor = ((LayoutDocument)dockingManager.Layout.ActiveContent).Content as GridEditor;
            dia.ShowDialog();
            // FileName stays empty when the dialog is cancelled, so nothing is read or changed
            // then.
            if (dia.FileName != "")
            {
                using (StreamReader sr = new StreamReader(dia.FileName))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                        lineList.Add(line);
                }
                // The editor text is cleared first, so the file's content replaces it rather than
                // being appended.
                gridEditor.Txb_XmlString.Text = "";
                foreach (string lines in lineList)
                {
                    // Every line is put after the text so far with no line break, so the
                    // lines are joined without separators.
                    gridEditor.Txb_XmlString.Text = gridEditor.Txb_XmlString.Text.Insert(gridEditor.Txb_XmlString.Text.Length, lines);
                }
            }
        }

        /// <summary>
        /// 置换字符串
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReplaceEnabeld(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ReplaceExcuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Nothing changes unless the user confirms with Yes.
            if (MessageBox.Show("确定对选中的文本文本进行置换处理吗?", "提示!", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var doc = (dockingManager.Layout.ActiveContent as LayoutDocument);
                var gridEditor = doc?.Content as GridEditor;
                // Requires an active GridEditor with a non-empty selection; otherwise the command
                // does nothing.
                if (gridEditor != null && gridEditor.Txb_XmlString != null && !string.IsNullOrEmpty(gridEditor.Txb_XmlString.SelectedText))
                {
                    // Only the selection itself is replaced.
                    gridEditor.Txb_XmlString.SelectedText = GetFormatedText(gridEditor.Txb_XmlString.SelectedText);
                }
            }
        }


        /// <summary>
        /// Replaces each lowercase ASCII letter with a fixed symbol, one Replace call per letter
        /// from a to z. Every replacement result is not a lowercase letter, so a later step never
        /// rewrites an earlier result. Uppercase letters, digits and other characters are left as
        /// they are. Several letters share a symbol (c and u, j and y, s and z), so the result
        /// cannot be mapped back uniquely. Example: "ab" becomes "@#".
        /// </summary>
        internal static string GetFormatedText(string text)
        {
            string newtext = text;

            newtext = newtext.Replace('a', '@');
            newtext = newtext.Replace('b', '#');
            newtext = newtext.Replace('c', '!');
            newtext = newtext.Replace('d', '&');
            newtext = newtext.Replace('e', '%');
            newtext = newtext.Replace('f', '*');
            newtext = newtext.Replace('g', '\\');
            newtext = newtext.Replace('h', '_');
            newtext = newtext.Replace('i', '>');
            newtext = newtext.Replace('j', '<');
            newtext = newtext.Replace('k', '+');
            newtext = newtext.Replace('l', '=');
            newtext = newtext.Replace('m', '-');
            newtext = newtext.Replace('n', '/');
            newtext = newtext.Replace('o', '.');
            newtext = newtext.Replace('p', '?');
            newtext = newtext.Replace('q', '\'');
            newtext = newtext.Replace('r', '~');
            newtext = newtext.Replace('s', '|');
            newtext = newtext.Replace('t', '^');
            newtext = newtext.Replace('u', '!');
            newtext = newtext.Replace('v', ']');
            newtext = newtext.Replace('w', '[');
            newtext = newtext.Replace('x', '`');
            newtext = newtext.Replace('y', '<');
            newtext = newtext.Replace('z', '|');
            return newtext;
        }

        private void SaveExcuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Saves only the editor in the active dock document.
            var doc = (dockingManager.Layout.ActiveContent as LayoutDocument);
            var gridEditor = doc?.Content as GridEditor;
            if (gridEditor != null)
            {
                try
                {
                    // The whole editor text is written to the editor's Path, replacing that file's
                    // content.
                    File.WriteAllText(gridEditor.Path, gridEditor.Txb_XmlString.Text);
                    // The editor is marked unmodified only after the write succeeds; on failure an
                    // error is shown and the flag keeps its value.
                    gridEditor.IsNotModified = true;
                }
                catch (Exception ex)
                {
                    MsgBox.Error("保存失败：" + ex.Message);
                }
            }
        }

        #endregion
        #region 树形控件文件区域
        /// <summary>
        /// Deletes a tree node's file or folder from disk, but only when its full path contains
        /// "\CodeTemplates\"; every other path is left untouched.
        /// </summary>
        internal static void DeleteFileFileInfomation(FileInfomation obj)
        {
            try
            {
                if (obj.FullPath.Contains("\\CodeTemplates\\"))
                {
                    // For a directory, editors open on files below it are closed before it is
                    // deleted recursively.
                    if (obj.Type == FileType.Directory)
                    {
                        RemoveFolderText(obj.FullPath);
                        System.IO.Directory.Delete(obj.FullPath, true);
                    }
                    // For a file, its own editor is closed before the file is deleted.
                    if (File.Exists(obj.FullPath))
                    {
                        RemoveFileText(obj.FullPath);
                        File.Delete(obj.FullPath);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 关闭编辑这个目录下文件的文档
        /// </summary>
        static void RemoveFolderText(string path)
        {
            // The trailing separator is trimmed and one added back, so "C:\T" matches
            // "C:\T\a.cshtml" but not "C:\T2\a.cshtml".
            CloseEditors(f => f.StartsWith(path.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// 关闭编辑这个文件的文档
        /// </summary>
        static void RemoveFileText(string path)
        {
            // Matches the editor path by exact, case-sensitive string equality.
            CloseEditors(f => f == path);
        }

        static void CloseEditors(Func<string, bool> isFile)
        {
            // The window is taken from Application.Current.MainWindow, because these helpers are
            // static.
            var win = Application.Current.MainWindow as MainWindow;
            // The documents are copied to a list first, so closing one doesn't change the sequence
            // being walked.
            foreach (var doc in win.dockingManager.Layout.Descendents().OfType<LayoutDocument>().ToList())
            {
                // Editors with no Path are never closed here.
                if (doc.Content is GridEditor editor && editor.Path != null && isFile(editor.Path))
                    doc.Close();
            }
        }

        /// <summary>
        /// 元素自己或最近的T类型的上级元素
        /// </summary>
        static T GetParentByTraget<T>(DependencyObject element) where T : DependencyObject
        {
            // Returns element itself if it is already a T, otherwise the nearest visual ancestor
            // that is a T, or null if there is none.
            while (element != null && !(element is T))
                element = System.Windows.Media.VisualTreeHelper.GetParent(element);
            return element as T;
        }

        void InitTreeViewFilesCommands()
        {
            // Earlier Copy, Cut and Paste entries are removed so calling this again does not
            // duplicate them; the other file commands of the menu stay.
            if (this.treeViewFiles.ContextMenu != null)
            {
                foreach (var old in this.treeViewFiles.ContextMenu.Items.OfType<MenuItem>().Where(m => m.Command == ApplicationCommands.Copy || m.Command == ApplicationCommands.Cut || m.Command == ApplicationCommands.Paste).ToList())
                    this.treeViewFiles.ContextMenu.Items.Remove(old);
            }
            // Each entry uses a standard application command; whether it is enabled and what it
            // does come from the command bindings.
            var itemPaste = new MenuItem() { Header = "Paste", Width = 160, Command = ApplicationCommands.Paste };
            itemPaste.Icon = new Image
            {
                Source = BitmapFrame.Create(new MemoryStream(CodeGeneration.Properties.Resources.Paste_16x16))
            };


            var itemCut = new MenuItem() { Header = "Cut", Width = 160, Command = ApplicationCommands.Cut };
            itemCut.Icon = new Image
            {
                Source = BitmapFrame.Create(new MemoryStream(CodeGeneration.Properties.Resources.Cut_16x16))
            };
            var itemCopy = new MenuItem() { Header = "Copy", Width = 160, Command = ApplicationCommands.Copy };
            itemCopy.Icon = new Image
            {
                Source = BitmapFrame.Create(new MemoryStream(CodeGeneration.Properties.Resources.Copy_16x16))
            };    
            // Entries go in the order Copy, Cut, Paste after any items already in the menu.
            this.treeViewFiles.ContextMenu.Items.Add(itemCopy);
            this.treeViewFiles.ContextMenu.Items.Add(itemCut);
            this.treeViewFiles.ContextMenu.Items.Add(itemPaste);
        }
        private void PasteEnabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Paste is enabled only when something was cut or copied and the current selection is
            // a FileInfomation.
            if ((CutFileinfomation == null && CopyFileinfomation == null) || !(treeViewFiles.SelectedItem is FileInfomation))
            {
                return;
            }
            e.CanExecute = true;
        }
        /// <summary>
        /// Handles a pending cut first, then a pending copy; if both are set, both run, and the
        /// file list is reloaded at the end in either case.
        /// </summary>
        private void PasteExcuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (CutFileinfomation != null)
            {

                FileInfomation fromModel = CutFileinfomation;
                // This parent is only used if the selection is not a FileInfomation, and
                // PasteEnabled rules that case out.
                FileInfomation tomodel = (treeViewFiles.SelectedItem as FileInfomation).ParentItem;
                var fromParent = CutFileinfomation.ParentItem;
                // 剪切的是树的根目录：它没有上级，移不到别处
                if (fromParent == null)
                    return;

                // The source folder is the cut item's parent, moved one level up if that parent is
                // a file node.
                if (fromParent.Type == FileType.File)
                {
                    fromParent = fromParent.ParentItem;
                }

                if (treeViewFiles.SelectedItem is FileInfomation tomodel1)
                {
                    tomodel = tomodel1;
                    // Pasting onto a file puts the item into that file's folder.
                    if (tomodel.Type == FileType.File)
                        tomodel = tomodel.ParentItem;
                }
                // Pasting into the folder the item already lives in does nothing; it returns
                // before the finally block, so the cut item stays recorded.
                if (fromParent.FullPath == tomodel.FullPath)
                    return;
                if (fromModel != null && tomodel != null)
                {

                    string source = fromModel.FullPath;
                    // The moved item keeps its name, e.g. Views\a.cshtml pasted onto folder Shared
                    // goes to Shared\a.cshtml.
                    string target = tomodel.FullPath + "\\" + fromModel.Name;
                    try
                    {
                        System.IO.FileSystemInfo sourceInfo = fromModel.Type == FileType.Directory ? (new System.IO.DirectoryInfo(source)) : (new System.IO.FileInfo(source));
                        if (sourceInfo != null && sourceInfo.FullName != target)
                        {
                            sourceInfo.MoveTo(target);
                            // Both the target and the old parent folder are re-rendered so the
                            // tree shows the move.
                            CutFileinfomation.RenderChildItems(tomodel, tomodel.FullPath);
                            fromParent.RenderChildItems(fromParent, fromParent.FullPath);
                        }

                    }
                    catch (System.Exception)
                    {
                    }
                    finally
                    {
                        // The cut record is cleared whether the move succeeded or threw; errors
                        // are swallowed.
                        CutFileinfomation = null;
                    }
                }
            }

            if (CopyFileinfomation != null)
            {
                FileInfomation fromModel = CopyFileinfomation;
                FileInfomation tomodel = (treeViewFiles.SelectedItem as FileInfomation).ParentItem;



                if (treeViewFiles.SelectedItem is FileInfomation tomodel1)
                {
                    tomodel = tomodel1;
                    // For copy, a file target is replaced by FindParentFolder instead of
                    // ParentItem.
                    if (tomodel.Type == FileType.File)
                        tomodel = tomodel.FindParentFolder();
                }


                if (fromModel != null && tomodel != null)
                {

                    string source = fromModel.FullPath;

                    var indexArray = fromModel.Name.Split(new char[] { '.' });

                    // The copy's name is the part before the first dot, then "Copy", then the part
                    // after the last dot: "Index.cshtml" gives "IndexCopy.cshtml", "a.b.cs" gives
                    // "aCopy.cs", and "Views" gives "ViewsCopy".
                    var indexString = indexArray.First() + "Copy" + (indexArray.Length == 1 ? "" : ("." + indexArray.Last()));

                    int index = 1;
                    // While a file or folder of that name already exists, a number is added:
                    // "IndexCopy.cshtml", then "IndexCopy1.cshtml", "IndexCopy2.cshtml", and so on
                    // until a free name is found.
                    while (true)
                    {
                        if (!(new FileInfo(tomodel.FullPath + "\\" + indexString)).Exists
                            && !(new DirectoryInfo(tomodel.FullPath + "\\" + indexString)).Exists
                            )
                        {
                            break;
                        }
                        else
                        {
                            var indexArray2 = fromModel.Name.Split(new char[] { '.' });

                            indexString = indexArray.First() + "Copy" + index + (indexArray2.Length == 1 ? "" : ("." + indexArray2.Last()));
                        }
                        index++;
                    }

                    string target = tomodel.FullPath + "\\" + indexString;
                    try
                    {
                        System.IO.FileSystemInfo sourceInfo = fromModel.Type == FileType.Directory ? (new System.IO.DirectoryInfo(source)) : (new System.IO.FileInfo(source));
                        if (sourceInfo != null && sourceInfo.FullName != target)
                        {
                            // Files use FileInfo.CopyTo; folders use a DirectoryInfo.CopyTo
                            // extension that takes the target folder.
                            if (sourceInfo is FileInfo)
                            {
                                (sourceInfo as FileInfo).CopyTo(target);
                            }
                            else
                            {
                                DirectoryInfo directoryInfo = new DirectoryInfo(source);
                                DirectoryInfo targetdirectoryInfo = new DirectoryInfo(target);
                                directoryInfo.CopyTo(targetdirectoryInfo);
                            }
                            CopyFileinfomation.RenderChildItems(tomodel, tomodel.FullPath);

                        }

                    }
                    catch (System.Exception)
                    {
                    }
                    finally
                    {
                        // The copy record is cleared after every paste attempt, so each copy can
                        // be pasted only once.
                        CopyFileinfomation = null;
                    }
                }
            }
            // The file list is rebuilt from disk after any paste.
            ViewModel.InitObsFiles();
        }
        private void CutExcuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Cut only records the selected node; nothing moves on disk until Paste.
            if (treeViewFiles.SelectedItem is FileInfomation fromModel)
            {
                CutFileinfomation = fromModel;
            }
        }

        private void CopyEnabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy and Cut are enabled for any non-null selection.
            if (treeViewFiles.SelectedItem != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Pending copy source for Paste; null when nothing is waiting.
        /// </summary>
        private FileInfomation CopyFileinfomation { get; set; }

        /// <summary>
        /// Pending cut source for Paste; null when nothing is waiting.
        /// </summary>
        FileInfomation CutFileinfomation { get; set; }
        private void CopyExcuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Copy only records the node; the copy is made on disk at Paste.
            if (treeViewFiles.SelectedItem is FileInfomation fromModel)
            {
                CopyFileinfomation = fromModel;
            }
        }
        #endregion




        #region other code

        /// <summary>
        /// 只能有一个gridEditors.Content能被选择
        /// </summary>
        /// <param name="layout"></param>
        private void ReloadEditor(LayoutDocument layout, GridEditor gridEditor, bool isNeedActive = true)
        {
            // Every content under the active content's parent is deselected, so at most the given
            // document remains selected there.
            foreach (var item in dockingManager.Layout.ActiveContent.Parent.Children)
            {
                if (item is LayoutContent content)
                {
                    content.IsSelected = false;
                }
            }
            // With isNeedActive false, no document under that parent ends up selected.
            layout.IsSelected = isNeedActive;
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Row-number converter: for a DataGridRow it returns its index plus one (index 0 shows 1), and
    /// for any other value an empty string.
    /// </summary>
    internal class ConvertZeroShowDataGridText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DataGridRow dataGridRow = value as DataGridRow;
            return dataGridRow == null ? "" : (dataGridRow.GetIndex() + 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way use is supported; converting back always yields null.
            return null;
        }
    }

    /// <summary>
    /// ConnManagerWin.xaml 的交互逻辑
    /// </summary>
    public partial class ConnManagerWin : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Set from the "ViewModel" resource only when the window loads; ShowD reads the view model
        /// from DataContext, which the constructor sets from the same resource.
        /// </summary>
        ViewModels.ConnManagerWinViewModel ViewModel;

        public ConnManagerWin()
        {
            InitializeComponent();
            // DataContext is set in the constructor, so ShowD can use it before the window is
            // loaded.
            DataContext = FindResource("ViewModel");
        }

        public static ConnManagerWin GetInstance()
        {
            // Each call returns a new window; no instance is kept.
            return new ConnManagerWin();
        }

        /// <summary>
        /// 编辑dbInfo的连接：新的读取类得到一个新连接，已保存的读取类为它的连接
        /// </summary>
        public bool? ShowD(DbInfoBase dbInfo)
        {
            var viewModel = DataContext as ViewModels.ConnManagerWinViewModel;
            // The view model edits the connection model from dbInfo.
            var model = dbInfo.GetConnecionInfo();
            // When dbInfo has no adapter information yet, an AdapterInfo is constructed from the
            // model and dbInfo before editing starts.
            if (dbInfo.AdapterInfoMation == null)
                new AdapterInfo(model, dbInfo);
            viewModel.DbInfo = dbInfo;
            viewModel.Model = model;
            // The title depends on the view model's IsModify, read after DbInfo and Model have
            // been assigned.
            viewModel.Title = viewModel.IsModify ? "修改连接" : "添加连接";
            // Returns the dialog result from the LYPUtils ShowD helper.
            return LYPUtils.WindowExtends.ShowD(this);
        }

        private void MysqlConnManager_Loaded(object sender, RoutedEventArgs e)
        {

            ViewModel = this.FindResource("ViewModel") as ViewModels.ConnManagerWinViewModel;//数据模型中取出
            ViewModel.ConnManager = this;
            ViewModel.SetView(this);
            // ZIndex 500 draws the test button above lower-ZIndex siblings in the same panel.
            this.btnTestConnection.SetValue(Panel.ZIndexProperty, 500);

        }
    }
}
