/*
 * Hosts the template editor, the generated-output tabs and the controls around them. Folding is
 * installed per TextEditor by UpdateFoldingPreview, which stores one FoldingManager and one
 * BraceFoldingStrategy per editor in dictionaries that UpdateFoldings later indexes, so
 * installation has to come before any refresh. Generation starts on the UI thread in
 * GenerateExecuted, which rebuilds TemplateInfoMation and runs CombineAndShow on a new thread;
 * that method starts one TaskPlans task per selected default table and marshals each result back
 * through Dispatcher.Invoke into a read-only tab. Typed text drives completion lookups that
 * resolve dotted expressions to types by reflection.
 */
using ICSharpCode.AvalonEdit.Highlighting;
using DbModels;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Notifications.Wpf;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CodeGeneration.Views;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Folding;
using DbModels.TemplateInfos;
using System.Threading;
using ICSharpCode.AvalonEdit.Document;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// GridEditor.xaml 的交互逻辑
    /// </summary>
    public partial class GridEditor : Grid, INotifyPropertyChanged
    {
        #region 属性正值改变事件

        /// <summary>
        /// 属性正值改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region 代码折叠

        /// <summary>
        /// 字体比例
        /// </summary>
        private Dictionary<TextEditor, Double> dicLastFontSize = new Dictionary<TextEditor, double>();

        /// <summary>
        /// One FoldingManager per editor, added lazily by UpdateFoldingPreview; UpdateFoldings
        /// indexes it directly and throws KeyNotFoundException for an editor that was never
        /// installed.
        /// </summary>
        private Dictionary<TextEditor, FoldingManager> DicFoldingManager = new Dictionary<TextEditor, FoldingManager>();

        /// <summary>
        /// 保存代码折叠配置
        /// </summary>
        private Dictionary<TextEditor, Object> DicFoldingStrategy = new Dictionary<TextEditor, Object>();

        /// <summary>
        /// 默认表信息
        /// </summary>
        static TableInfo defaultTableInfo = new TableInfo(TableTypes.Other) { TableName = "Test" };

        /// <summary>
        /// 手动合并窗口
        /// </summary>
        public static AutoCombineWin autoCombineWin = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public GridEditor()
        {
            // Must run first, because every later step touches teTemplate and the other
            // XAML-created elements.
            InitializeComponent();
            // 模板编辑器的内容即模板，生成时交给模板信息
            teTemplate.Tag = MainWindow.TemplateTag;
            // The TemplateInfoMation setter also sets teTemplate.IsReadOnly from ShowType, so
            // teTemplate has to exist before this assignment.
            TemplateInfoMation = new TemplateInfo();
            // 文本改变后刷新代码折叠
            teTemplate.TextChanged += (s, e) => TeTemplate_UpdateFoldingHander(teTemplate);
            // Installs the folding manager and strategy for teTemplate now, so the TextChanged
            // handler above finds both dictionary entries on its first call.
            UpdateFoldingPreview(teTemplate);
            // Attaches completion to whichever editor GetCurrentEditor returns at construction
            // time.
            UserDefaultCompletionData();
        }

        /// <summary>
        /// 响应代码折叠刷新
        /// </summary>
        /// <param name="textEditor"></param>
        private void TeTemplate_UpdateFoldingHander(TextEditor textEditor)
        {
            // Recomputes the foldings; the next call goes through UpdateFoldingPreview, which
            // installs the manager and strategy if they are missing and then recomputes the
            // foldings again.
            UpdateFoldings(textEditor);
            //刷新代码折叠 
            UpdateTemplateEditorFolding(textEditor);
        }

        /// <summary>
        /// 刷新代码折叠
        /// </summary>
        /// <param name="editor"></param>
        private void UpdateFoldings(TextEditor editor)
        {
            // Both lookups use the indexer, so the editor must already have been through
            // UpdateFoldingPreview.
            var FoldingManager = DicFoldingManager[editor];
            var strategy = DicFoldingStrategy[editor];

            // Empty text removes every existing fold instead of asking the strategy for an empty
            // list.
            if (string.IsNullOrEmpty(editor.Text))
            {
                FoldingManager.Clear();
            }
            // The strategy is stored as Object; only a BraceFoldingStrategy is acted on, and any
            // other stored type leaves the folds unchanged.
            if (strategy is BraceFoldingStrategy && !string.IsNullOrEmpty(editor.Text))
            {
                BraceFoldingStrategy strategyRlt = strategy as BraceFoldingStrategy;
                strategyRlt.UpdateFoldings(DicFoldingManager[editor], editor.Document);
            }
        }

        /// <summary>
        /// An auto property separate from the dicLastFontSize field; the slider handler writes the
        /// field.
        /// </summary>
        private Dictionary<TextEditor, double> DicLastFontSize
        {
            get;
            set;
        }

        /// <summary>
        /// 在TextEditor上滚动鼠标滚轮时，触发改变TextEidotr的字体大小
        /// </summary>
        private void TextEditor_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            //文本编辑器
            var textEditor = sender as TextEditor;
            //仅当按下CTRL键时，文本编辑器字体才进行相应改变
            if (Keyboard.Modifiers == ModifierKeys.Control && textEditor.FontSize + e.Delta / 120 > 3)
            {
                // Delta is divided by 120 with integer division, so with Ctrl held one standard
                // wheel notch up (Delta 120) on a size of 12 gives 13, while a Delta under 120 in
                // magnitude adds nothing.
                textEditor.FontSize = textEditor.FontSize + e.Delta / 120;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && textEditor.FontSize + e.Delta / 120 < 3)
            {
                textEditor.FontSize = textEditor.FontSize - e.Delta / 120;
            }
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Marking the event handled only under Ctrl leaves plain wheel scrolling to the
                // editor.
                e.Handled = true;
            }
            //将改变后的字体大小绑定到滑动选择条上，避免由于鼠标选择内容TextEditor字体改变后，滑动选择条没有响应
            slideFont.Value = textEditor.FontSize;
        }

        /// <summary>
        /// 切换语法高亮
        /// </summary>
        private void HighlightingComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items that are not an IHighlightingDefinition, or a null sender, end the handler
            // without changes.
            var definition = (sender as ComboBox)?.SelectedItem as IHighlightingDefinition;
            if (definition == null)
            {
                return;
            }
            var editor = GetCurrentEditor();
            editor.SyntaxHighlighting = definition;
            // Refreshing through UpdateFoldingPreview also installs folding on an output editor
            // that has not had it yet.
            UpdateFoldingPreview(editor);
        }

        /// <summary>
        /// 为编辑器安装代码折叠并刷新
        /// </summary>
        /// <param name="editor"></param>
        private void UpdateFoldingPreview(TextEditor editor)
        {
            // Each editor gets its FoldingManager and strategy at most once; later calls only
            // recompute the foldings.
            if (!DicFoldingManager.ContainsKey(editor))
            {
                DicFoldingManager[editor] = FoldingManager.Install(editor.TextArea);
            }
            if (!DicFoldingStrategy.ContainsKey(editor))
            {
                DicFoldingStrategy[editor] = new BraceFoldingStrategy();
            }
            UpdateFoldings(editor);
        }

        /// <summary>
        /// 刷新模板编辑器的代码折叠
        /// </summary>
        /// <param name="textEditor"></param>
        public void UpdateTemplateEditorFolding(TextEditor textEditor = null)
        {
            // A null argument falls back to the template editor.
            UpdateFoldingPreview(textEditor ?? teTemplate);
        }

        /// <summary>
        /// 滑动选择事件
        /// </summary>
        private void slideFont_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only non-negative slider values are applied, and they always go to teTemplate rather
            // than to the current tab's editor.
            if (slideFont.Value >= 0)
            {
                dicLastFontSize[teTemplate] = slideFont.Value;
                teTemplate.FontSize = slideFont.Value;
            }
        }

        /// <summary>
        /// 关闭当前页面
        /// </summary>
        private void btnCurrentCloseClick(object sender, RoutedEventArgs e)
        {
            // Right-clicking a tab selects it first, so this closes the tab under the last
            // right-click or the normally selected one.
            var currentItem = tabControl.SelectedItem as MetroTabItem;
            if (currentItem == null)
            {
                return;
            }
            // The file entry is removed by the tab's header text, so header and file name have to
            // match.
            TemplateInfoMation.RemoveFileInfomation(currentItem.Header.ToString());
            currentItem.Content = null;
            tabControl.Items.Remove(currentItem);
            // With no tabs left the template editor becomes read-only and loses its context menu.
            if (tabControl.Items.Count == 0)
            {
                teTemplate.IsReadOnly = true;
                teTemplate.SetValue(TextEditor.ContextMenuProperty, null);
            }

        }

        /// <summary>
        /// 关闭全部页面
        /// </summary>
        private void btnCloseAllClick(object sender, RoutedEventArgs e)
        {
            // Clears every tab, including the template tab, together with all file entries.
            tabControl.Items.Clear();
            teTemplate.IsReadOnly = true;
            TemplateInfoMation.RemoveAllFileInfomation();
            teTemplate.SetValue(TextEditor.ContextMenuProperty, null);
        }

        //别的页面你都可以不要，但我一定要
        private void btnCloseOtherClick(object sender, RoutedEventArgs e)
        {
            var currentItem = tabControl.SelectedItem as MetroTabItem;
            if (currentItem == null)
            {
                return;
            }
            // Walks backwards so removing a tab does not shift the indices still to be visited.
            for (int i = tabControl.Items.Count - 1; i >= 0; i--)
            {
                var item = tabControl.Items[i] as MetroTabItem;
                // Tabs are compared by header text, so any other tab with the same header as the
                // selected one is kept too.
                if (item.Header.ToString() != currentItem.Header.ToString())
                {
                    TemplateInfoMation.RemoveFileInfomation(item.Header.ToString());
                    tabControl.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// 鼠标右键选中Item
        /// </summary>
        private void tabControl_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Climbs the visual tree from the clicked element until a MetroTabItem is found or the
            // root is passed.
            var DepObject = e.OriginalSource as DependencyObject;
            bool IsInOne = false;
            while (DepObject != null)
            {
                if (DepObject is MetroTabItem)
                {
                    var item = (DepObject as MetroTabItem);
                    item.IsSelected = true;
                    IsInOne = true;
                    break;
                }
                DepObject = SOLVARIAUtils.VisualTreeHelperUtils.FindParent(DepObject as Visual);
            }
            // A right-click outside every tab drops unfocused output editors through
            // ClearOtherTab.
            if (IsInOne == false)
            {
                ClearOtherTab();
            }
        }

        /// <summary>
        /// 清除其他的选项
        /// </summary>
        private void ClearOtherTab()
        {
            // Removes non-template file entries whose editor exists and is not focused; an entry
            // with a null CuttentEditor gives null from ?.IsFocused, which is not equal to false,
            // so it is kept.
            for (int i = TemplateInfoMation.FileInfomation.Count - 1; i >= 0; i--)
            {
                if (TemplateInfoMation.FileInfomation[i].IsTemplate == false && TemplateInfoMation.FileInfomation[i].CuttentEditor?.IsFocused == false)
                {
                    TemplateInfoMation.RemoveFileInfomation(TemplateInfoMation.FileInfomation[i].FileName);
                }
            }

            for (int i = tabControl.Items.Count - 1; i >= 0; i--)
            {
                var item = tabControl.Items[i] as MetroTabItem;
                // Only tabs whose content is a TextEditor can go, so the read-only TextBox tabs
                // added by ShowResult and the template tab tbTemplatet stay.
                if (item != tbTemplatet && item.Content is TextEditor && (item.Content as TextEditor).IsFocused == false)
                {
                    tabControl.Items.Remove(item);
                }
            }
        }

        #endregion
        #region 是否修改 以及如何保存的判断
        /// <summary>
        /// 是否修改 以及如何保存的判断
        /// </summary>

        private bool isModified = false;

        /// <summary>
        /// 获取生成的模块信息
        /// </summary>
        internal static GenerateModel GetGenerateModelByTableInfo(TableInfo needGeneratorTableInfo, TemplateInfo templateInfo)
        {
            // A real table gives a model built directly from it.
            if (needGeneratorTableInfo != null)
            {
                // Only reached when no table was passed, for example when CreateTemplateInfo
                // received no default table.
                return new GenerateModel(needGeneratorTableInfo);
            }
            //都没有可生成的信息了，必然为临时文件，随机生成默认即可
            return new GenerateModel(defaultTableInfo)
            {
                TableInfo = new TableInfo(TableTypes.Other) { TableName = templateInfo.DefauleTableName }
            };

        }
        #endregion
        #region 获取需要生成的表信息
        /// <summary>
        /// 需要生成的表
        /// </summary>
        internal List<TableInfo> GetNeedGenerateTables()
        {
            // Keeps only the tables that are both selected and marked IsDefault.
            return MainWindow.DbConnConfig.Db.GetSelectTableInfors().Where(t => t.IsDefault).ToList();
        }
        #endregion

        #region 文本改变命令，清空输出文件
        /// <summary>
        /// 文本改变命令，清空输出文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void teTemplate_TextChanged(object sender, EventArgs e)
        {
            // Only the editor tagged with MainWindow.TemplateTag is considered, so output editors
            // never change the template content.
            var editor = sender as TextEditor;
            if (editor.Tag != null && editor.Tag.ToString() == MainWindow.TemplateTag)
            {
                // In generator mode the edited text becomes the template content and IsStop is set
                // to true.
                if (TemplateInfoMation.ShowType == ShowType.Generaror)
                {
                    TemplateInfoMation.TempateContent = editor.Text;
                    //停止当前生成
                    IsStop = true;
                }
            }
        }

        #endregion

        #region 代码合并逻辑处理
        /// <summary>
        /// 不修改文本在修改文本命令
        /// </summary>
        public void SetTextNotRaiseTextChanged(string text)
        {
            // SetCurrentValue changes the text without removing any binding on TextProperty, and
            // the folds are refreshed afterwards because new text may move every marker.
            teTemplate.SetCurrentValue(TextEditor.TextProperty, text);
            UpdateTemplateEditorFolding(teTemplate);
        }
        /// <summary>
        /// 合并代码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCombineAutoClick(object sender, RoutedEventArgs e)
        {
            // With no file entries there is nothing to merge, so no window opens.
            if (TemplateInfoMation.FileInfomation.Count > 0)
            {
                // The static field points at the dialog only while ShowDialog blocks, and it is
                // reset to null once the dialog closes.
                autoCombineWin = new AutoCombineWin(TemplateInfoMation.FileInfomation, false);
                autoCombineWin.Owner = MainWindow.winRef;
                autoCombineWin.ShowDialog();
                autoCombineWin = null;
            }

        }
        /// <summary>
        /// 保存文件
        /// </summary>
        private void btnSaveClick(object sender, RoutedEventArgs e)
        {
            // Saving needs at least one file entry; the selected tab's header is used as the
            // suggested file name.
            if (TemplateInfoMation.FileInfomation.Count > 0)
            {
                var item = tabControl.SelectedItem as MetroTabItem;
                var paramfile = new SaveFileDialog()
                {
                    RestoreDirectory = true,
                    AddExtension = true,
                    FileName = item.Header.ToString(),
                    Filter = "All|*.*"
                };

                if (paramfile.ShowDialog() == true)
                {
                    // Output tabs hold a TextBox and editable tabs a TextEditor, so the text is
                    // taken from whichever one the tab holds.
                    var result = item.Content is TextEditor ? (item.Content as TextEditor).Text : (item.Content as TextBox).Text;
                    File.WriteAllText(paramfile.FileName, result);
                }
            }
        }

        #endregion

        #region 对话框取消之前执行中断命令

        /// <summary>
        /// 停止是否启动
        /// </summary>
        public bool IsStop
        {
            // Starts as true, meaning no generation is in progress; GenerateExecuted sets it to
            // false and the stop button or a template edit in generator mode sets it back.
            get;
            set;
        } = true;


        /// <summary>
        /// 停止点击事件
        /// </summary>
        private void btnStopClick(object sender, RoutedEventArgs e)
        {
            IsStop = true;
        }
        #endregion

        #region 初始生成代码
        /// <summary>
        /// 生成代码
        /// </summary>
        private void btnGenerateClick(object sender, RoutedEventArgs e)
        {
            // Unsaved template edits are written before the busy check, so a click during a
            // running generation still saves but starts nothing new.
            CheckChangeAndSave();
            if (IsBusy)
            {
                return;
            }
            GenerateExecuted();
        }
        #endregion

        #region 绑定默认数据
        /// <summary>
        /// 用于判断这个类是如何处理的
        /// </summary>
        public TemplateInfo TemplateInfoMation
        {
            get
            {
                return _TemplateInfoMation;
            }
            set
            {
                // Null assignments are ignored, so the previous TemplateInfo stays in place.
                if (value != null)
                {
                    _TemplateInfoMation = value;
                    teTemplate.IsReadOnly = value.ShowType == ShowType.Single;
                }
            }
        }

        #endregion

        #region 根据每一个结果生成合并代码
        /// <summary>
        /// 运行文件的合并
        /// </summary>
        /// <param name="FileInfomation"></param>
        private void RunCombine(FileInfomation FileInfomation)
        {
            // Both a combine content and a combine key are required; if either is empty the file
            // content is left unchanged.
            if (string.IsNullOrEmpty(FileInfomation.CombineContent) || string.IsNullOrEmpty(FileInfomation.CombineKey))
            {
                return;
            }
            // Splits FileContent into lines for the combine service and joins its result with
            // Environment.NewLine, so "a\r\nb" becomes ["a","b"] and comes back joined with the
            // platform line break.
            var reader = new StringReader(FileInfomation.FileContent);
            var values = new List<string>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                values.Add(line);
            }
            var newtext = FileInfomation.CombineService.Run(values, FileInfomation.CombineContent, FileInfomation.CombineKey);
            FileInfomation.FileContent = string.Join(Environment.NewLine, newtext.ToArray());
        }
        #endregion

        #region 所有方法以及生成以及合并完毕后的结果返回后显示结果
        /// <summary>
        /// 合并并显示代码
        /// </summary>
        private void CombineAndShow(bool IsGerenateClick, bool IsNeedCombine = false, Action complateCallback = null)
        {
            //获取结果
            var LisNeedGenerateTabInfos = GetNeedGenerateTables();
            // Collects one parameter list per table; tasks add to it under a lock.
            var _LisSaveParams = new List<List<ParamBase>>();

            bool _IsCanRun = false;

            if (IsGerenateClick)
            {
                // Runs the template text-changed logic on the UI thread so generator mode copies
                // the current editor text into the template before it is executed.
                Dispatcher.Invoke(() => teTemplate_TextChanged(teTemplate, null));
            }
            _IsCanRun = TemplateInfoMation.CanRun;
            // Without a generate click nothing is executed; existing file entries marked
            // IsGenerate are combined, and also shown unless IsNeedCombine is true.
            if (!IsGerenateClick)
            {
                //如果不是生成点击的 ，那么不生成文件
                for (int i = TemplateInfoMation.FileInfomation.Count - 1; i >= 0; i--)
                {
                    if (TemplateInfoMation.FileInfomation[i].IsGenerate == false)
                    {
                        continue;
                    }
                    if (IsNeedCombine == false)
                    {
                        RunCombine(TemplateInfoMation.FileInfomation[i]);
                        ShowResult(TemplateInfoMation.FileInfomation[i].FileContent, this.GetNeedGenerateTables().Where(t => t.IsDefault).FirstOrDefault(), TemplateInfoMation.GenerateModel);
                    }
                    else
                    {
                        RunCombine(TemplateInfoMation.FileInfomation[i]);
                    }
                }
            }
            else
            {
                // Earlier results are dropped before a new run; if the template cannot run, IsBusy
                // is cleared and nothing is generated.
                TemplateInfoMation.ClearFileInfomation();
                if (!_IsCanRun)
                {
                    IsBusy = false;
                    return;
                }
                for (int i = 0; i < LisNeedGenerateTabInfos.Count; i++)
                {
                    // 每个任务有自己的表
                    var tableinfo = LisNeedGenerateTabInfos[i];
                    // Each task captures its own tableinfo, set fresh on every loop pass, so tasks
                    // do not share the loop variable.
                    var taskPlan = new TaskPlans(() =>
                    {
                        IsBusy = true;
                        using (var addignContext = TemplateInfoMation.CreateDataContext())
                        {
                            var GenerateData = GetGenerateModelByTableInfo(tableinfo, TemplateInfoMation);
                            // The lock on the shared list makes template execution, result
                            // collection and display run one task at a time.
                            lock (_LisSaveParams)
                            {
                                try
                                {
                                    var Result = FastTemplateFactory.Exec(TemplateInfoMation, true, addignContext, GenerateData);
                                    var Params = GenerateParam.GenerateParamFactory(TemplateInfoMation.OutPutMode, Result);
                                    _LisSaveParams.Add(Params);
                                    ShowResult(Result, tableinfo, GenerateData);
                                }
                                catch (Exception ex)
                                {
                                    // Exceptions are caught per table and shown on the UI thread,
                                    // so one failing table does not stop the others.
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        CustomeMessageBox.Show(ex.ToString());
                                    });
                                }
                            }
                        }
                    });
                    taskPlan.Start();
                }
                // 全部任务结束后不再忙碌
                TaskPlans.WaitAll();
                // IsBusy returns to false only after TaskPlans.WaitAll returns.
                IsBusy = false;
            }
        }

        /// <summary>
        /// 显示生成结果
        /// </summary>
        private void ShowResult(string result, TableInfo tableinfo, GenerateModel generateModel)
        {
            // Called from worker threads, so all UI work is marshalled onto the dispatcher.
            Dispatcher.Invoke(() =>
            {
                TemplateInfoMation.InitStatusParam(tableinfo, generateModel, result, teTemplate.FontSize);
                var item = new MetroTabItem() { Header = tableinfo.TableName };
                item.Content = new TextBox() { IsReadOnly = true, Text = result };
                // Each result becomes a new read-only TextBox tab named after the table, and it is
                // selected.
                tabControl.Items.Add(item);
                tabControl.SelectedIndex = tabControl.Items.Count - 1;
                // ClearOtherTab then removes unfocused TextEditor tabs; the new TextBox tab is not
                // a TextEditor, so it survives.
                ClearOtherTab();
            });
        }

        #endregion

        #region 控制生成进度
        /// <summary>
        /// 是否执行完毕
        /// </summary>
        public bool IsBusy
        {
            // A plain flag with no PropertyChanged notification, read and written from both the UI
            // thread and worker threads.
            get
            {
                return isBusy;
            }
            set
            {
                isBusy = value;
            }
        }
        /// <summary>
        /// 生成过程
        /// </summary>
        internal void GenerateExecuted()
        {
            // Marks the run as busy and clears IsStop before any work starts, so btnGenerateClick
            // ignores repeated clicks until CombineAndShow resets IsBusy.
            IsBusy = true;
            IsStop = false;
            // 模板文件所在目录用于查找映射
            TemplateInfoMation.TemplateFile = Path;
            // The template info is rebuilt with the current font size and the first selected
            // default table, or null when there is none.
            TemplateInfoMation = TemplateInfoMation.CreateTemplateInfo(teTemplate.FontSize, this.GetNeedGenerateTables().Where(t => t.IsDefault).FirstOrDefault());
            // Generation runs on its own thread so the UI stays responsive; results return through
            // Dispatcher.Invoke in ShowResult.
            var thread = new Thread(new ThreadStart(delegate ()
            {
                CombineAndShow(true);
            }));
            thread.Start();
        }

        #endregion

        #region 检查是否可以修改
        /// <summary>
        /// Writes the template to disk only when it has been modified and a path is known, then
        /// marks it as not modified.
        /// </summary>
        private void CheckChangeAndSave()
        {
            // 生成前保存修改过的模板文件
            if (!IsNotModified && Path != null)
            {
                File.WriteAllText(Path, teTemplate.Text);
                IsNotModified = true;
            }
        }

        private void ShowErrorWindow()
        {
        }

        #endregion

        #region 获取编辑框
        public TextEditor GetCurrentEditor()
        {
            // With no tabs or no selection the template editor is the current editor.
            if (tabControl.Items.Count == 0 || tabControl.SelectedIndex < 0)
            {
                return teTemplate;
            }
            else
            {
                var item = tabControl.SelectedItem as MetroTabItem;
                var tb = item.Content as TextEditor;
                // Tabs whose content is not a TextEditor, such as the read-only TextBox result
                // tabs, also fall back to teTemplate.
                if (tb != null)
                {
                    return tb;
                }
                else
                {
                    return teTemplate;
                }
            }
        }
        #endregion

        #region IntelliSense
        /// <summary>
        /// Intellisense window
        /// </summary>
        CompletionWindow completionWindow;
        /// <summary>
        /// 搜索代码自动完成代码
        /// </summary>
        /// <param name="textEditor"></param>
        private void CanSerach(TextEditor textEditor)
        {
            // The callback fills the completion window's list before it is shown; with no matches
            // the window still opens with whatever entries it already held.
            ShowCompletionWin((data) =>
            {
                var datas = GetComplateData(textEditor);
                foreach (var _data in datas)
                {
                    data.Add(_data);
                }
            });
        }

        /// <summary>
        /// 输入时进行搜索
        /// </summary>
        private void textEditor_TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            CanSerach(GetCurrentEditor());
        }

        /// <summary>
        /// bind用户函数自动完成命令
        /// </summary>
        private void UserDefaultCompletionData()
        {
            // TextEntered is attached once to the editor that is current at construction time.
            var textEditor = GetCurrentEditor();
            textEditor.TextArea.TextEntered += textEditor_TextArea_TextEntered;
        }

        /// <summary>
        /// 获取自动完成命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void teTemplate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Typing a space after "<@" or "#" is intercepted and expanded into a delimiter pair.
            if (e.Key == Key.Space)
            {
                // 读光标前的两个字符，加上正在输入的空格
                var lastThree = GetText((sender as TextEditor), (sender as TextEditor).CaretOffset - 2, 2) + " ";
                // For "<@", two spaces are inserted at the caret, the loop writes '<', '@' and a
                // space back over the positions ending at the caret, " @>" goes in two characters
                // later, and the two characters starting one past the old caret are selected.
                if (lastThree == "<@ ")
                {
                    var start = (sender as TextEditor).CaretOffset;
                    // 空格由这里插入，光标后先放两个空格
                    (sender as TextEditor).Document.Insert(start, "  ");
                    // Marking the key handled stops the typed space from being inserted a second
                    // time.
                    e.Handled = true;
                    var arr = "<@ ".ToCharArray();
                    for (var i = 0; i < 3; i++)
                    {
                        (sender as TextEditor).Document.Remove(start - i, 1);
                        (sender as TextEditor).Document.Insert(start - i, arr[2 - i] + "");
                    }
                    var newStart = start + 2; //再在光标后插入结束符
                    (sender as TextEditor).Document.Insert(newStart, " @>");
                    (sender as TextEditor).CaretOffset = start + 1;
                    (sender as TextEditor).SelectionLength = 2;
                }
                else if (lastThree.EndsWith("# "))
                {
                    // Same pattern for "#": two spaces are inserted, the loop rewrites the single
                    // position at the caret with a space, " #" goes in two characters later, and
                    // two characters starting one past the old caret are selected.
                    var start = (sender as TextEditor).CaretOffset;
                    (sender as TextEditor).Document.Insert(start, "  ");
                    e.Handled = true;
                    var arr = "# ".ToCharArray();
                    for (var i = 0; i < 1; i++)
                    {
                        (sender as TextEditor).Document.Remove(start - i, 1);
                        (sender as TextEditor).Document.Insert(start - i, arr[1 - i] + "");
                    }
                    var newStart = start + 2; //再在光标后插入结束符
                    (sender as TextEditor).Document.Insert(newStart, " #");
                    (sender as TextEditor).CaretOffset = start + 1;
                    (sender as TextEditor).SelectionLength = 2;
                }
            }

        }

        /// <summary>
        /// 获取自动完成代码
        /// </summary>
        /// <param name="textEditor"></param>
        /// <returns></returns>
        private List<ICompletionData> GetComplateData(TextEditor textEditor)
        {
            // Looks only at the last three characters before the caret, as returned by GetHtmlTag.
            var completionDatas = new List<ICompletionData>();
            var text = GetHtmlTag(textEditor);
            if (text.Length == 0)
            {
                return completionDatas;
            }
            var lastChar = text[text.Length - 1];
            if (text.EndsWith("Method"))
            {
                lastChar = text[text.Length - 7];
            }
            else
            {
                lastChar = text[text.Length - 1];
            }
            // A '$' offers the format strings and the interface entries.
            if (lastChar == '$')
            {
                MainWindow.ICompletionDataService.LisFormartStr.ForEach(t => completionDatas.Add(t));
                MainWindow.ICompletionDataService.LisGroupCompletionData.Where(t => t is InterfaceCompletionData).ToList().ForEach(t => completionDatas.Add(t));
            }
            else if (lastChar == '.')
            {
                // For text such as "$x." the split gives "" and "x."; the last part contains a
                // dot, so the type it names is resolved and its members are offered.
                var typestrs = text.Split(new char[] { '$' });
                if (typestrs.Length > 1 && typestrs[typestrs.Length - 1].Contains("."))
                {
                    var LasType = GetLastTypeByRefactAll(typestrs[typestrs.Length - 1]);
                    var datas = GetComplateDataByType(LasType);
                    foreach (var data in datas)
                    {
                        completionDatas.Add(data);
                    }
                }
                else
                {
                    // A dot with no '$' before it in the three characters offers the interface
                    // entries instead.
                    MainWindow.ICompletionDataService.LisGroupCompletionData.Where(t => t is InterfaceCompletionData).ToList().ForEach(t => completionDatas.Add(t));
                }
            }
            return completionDatas;
        }

        /// <summary>
        /// 获取每一句的反射类
        /// </summary>
        /// <param name="typestr"></param>
        /// <returns></returns>
        private Type GetLastTypeByRefactAll(string typestr)
        {
            var typestrs = new string[] { "" };
            if (typestr.EndsWith(""))
            {
                typestrs = typestr.Split(new string[] { "" }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (typestr.EndsWith(""))
            {
                typestrs = typestr.Split(new string[] { "" }, StringSplitOptions.RemoveEmptyEntries);
            }
            // The segments are resolved left to right by GetLastType, starting with no parent
            // type.
            return GetLastType(typestrs, null, 0);


        }

        /// <summary>
        /// 通过类型字符串获取类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private List<ICompletionData> GetComplateDataByType(Type type)
        {
            if (type == null)
            {
                return new List<ICompletionData>();
            }
            var completionDatas = new List<ICompletionData>();
            // Offers every public property and every public method of the resolved type, each
            // wrapped in its own completion item.
            completionDatas.AddRange(type.GetProperties().Select(t => new PropertyInfoCompletionData(t)));
            completionDatas.AddRange(type.GetMethods().Select(t => new MethodInfoCompletionData(t)));
            return completionDatas;
        }

        /// <summary>
        /// 获取该类型最后的类型
        /// </summary>
        /// <param name="typeStr"></param>
        /// <param name="fatherType"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        private Type GetLastType(string[] typeStr, Type fatherType, int start)
        {
            // The recursion ends after the last segment and returns the type of the final segment.
            if (typeStr.Length == start)
            {
                // After the last segment the type reached so far is the answer, which is null when
                // any step failed to resolve.
                return fatherType;
            }
            var name = typeStr[start];
            Type type = null;
            if (name == "Template")
            {
                // "Template" and "DbItemModel" are roots taken from the current template info;
                // names found in _DicEnumns map to those enum types.
                type = TemplateInfoMation.RefactType;
            }
            else if (name == "DbItemModel")
            {
                type = TemplateInfoMation.GenerateModel.DbItemModelType;
            }
            else if (_DicEnumns.ContainsKey(name))
            {
                type = _DicEnumns[name];
            }
            else if (fatherType != null)
            {
                // With a parent type, a property of that name is tried first and then a method;
                // for ["Template","Name"] the second step takes the type of the Name property on
                // RefactType.
                type = fatherType.GetProperty(name)?.PropertyType ?? fatherType.GetMethod(name)?.ReturnType;
            }
            else if (fatherType == null)
            {
                if (name.EndsWith("()"))
                {
                    // At the root, a call gives int, a quoted literal gives String and anything
                    // else is looked up by name with Type.GetType, which may return null.
                    type = typeof(int);
                }
                else if (name.StartsWith("\"") || name.StartsWith("'"))
                {
                    type = typeof(String);
                }
                else
                {
                    type = Type.GetType(name);
                }
            }
            // Pre-increment moves on to the next segment with the type found here as its parent.
            return GetLastType(typeStr, type, ++start);
        }

        /// <summary>
        /// 枚举类
        /// </summary>
        static Dictionary<string, Type> _DicEnumns = new Dictionary<string, Type>()
        {
            {"Languages",typeof(Languages) },
            {"TableTypes",typeof(TableTypes) },
            {"DbTypes",typeof(DbTypes) }
        };

        /// <summary>
        /// 显示自动插入窗口
        /// </summary>
        private void ShowCompletionWin(Action<IList<ICompletionData>> callback)
        {
            // One completion window is reused while it is open; its Closed handler resets the
            // field so the next lookup creates a new one.
            if (completionWindow == null)
            {
                var textEditor = GetCurrentEditor();
                completionWindow = new CompletionWindow(textEditor.TextArea);

                completionWindow.Closed += delegate
                {
                    completionWindow = null;
                };
            }
            callback(completionWindow.CompletionList.CompletionData);
            completionWindow.Show();
        }

        /// <summary>
        /// 获取html标签
        /// </summary>
        /// <param name="textEditor"></param>
        /// <returns></returns>
        private string GetHtmlTag(TextEditor textEditor)
        {
            // Asks for the three characters that end at the caret.
            return GetText(textEditor, textEditor.CaretOffset - 3, 3);
        }

        /// <summary>
        /// 获取html前后一段文字
        /// </summary>
        /// <param name="textEditor"></param>
        /// <param name="startPos"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        private string GetText(TextEditor textEditor, int startPos, int num)
        {
            // A negative start is clamped to 0 and the length is cut at the document end, so caret
            // offset 1 in a two-character document gives start 0 and length 2.
            if (startPos < 0)
            {
                startPos = 0;
            }
            if (startPos + num > textEditor.Document.TextLength)
            {
                num = textEditor.Document.TextLength - startPos;
            }
            return textEditor.Document.Text.Substring(startPos, num);
        }
        #endregion

        /// <summary>
        /// Backing field for TemplateInfoMation.
        /// </summary>
        private TemplateInfo _TemplateInfoMation;

        /// <summary>
        /// Backing field for IsBusy.
        /// </summary>
        private bool isBusy;

        #region 供其他窗体使用
        /// <summary>
        /// 模板编辑器，主窗体的保存、粘贴行和置换命令使用
        /// </summary>
        public TextEditor Txb_XmlString
        {
            // Exposes the template editor itself, not a copy of its text.
            get { return teTemplate; }
        }

        /// <summary>
        /// 模板内容
        /// </summary>
        public string CodeContent
        {
            get { return teTemplate.Text; }
        }

        /// <summary>
        /// 自动合并窗口填写的行
        /// </summary>
        public EditorDataGrid dataGrid { get; } = new EditorDataGrid();

        /// <summary>
        /// 自动合并窗口填写的行的定义
        /// </summary>
        public Grid Definition
        {
            // The same EditorDataGrid instance as dataGrid, typed as Grid.
            get { return dataGrid; }
        }

        /// <summary>
        /// 自动合并窗口填写的行数
        /// </summary>
        public int RowCount
        {
            // Counts the row definitions of dataGrid.
            get { return dataGrid.RowDefinitions.Count; }
        }

        /// <summary>
        /// 生成，与“生成”按钮相同（Ctrl+G）
        /// </summary>
        public void Generate()
        {
            // Goes through the button handler, so the template is saved and the busy check applies
            // just as for a click.
            btnGenerateClick(btnGenerate, null);
        }
        #endregion
    }
}
