/*
 * Saves a template, or code generated from it, to a folder the user picks. The caller sets
 * AdapterInfo, FileInfomation and Editor, and OnViewLoaded restores the last folder saved for that
 * adapter and template. Templates whose ShortDirName starts with "$" are run through
 * GenProcessor.Gen with the editor text and written under DirPath, once or per selected table, and
 * the folder is then remembered. Other templates are written back to their own path. Save blocks a
 * second run with isSaveBusy, collects written paths in savedFiles and reports either them or the
 * error in one message.
 */
using CodeGeneration.Servers;
using CodeGeneration.UserControls;
using CodingUtils;
using DbModels;
using DbModels.ApplicationFunctionSetting;
using DbModels.MainWinCls;
using DbModels.TemplateInfos;
using LYPUtils.Extends;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace CodeGeneration.ViewModels
{
    partial class SaveToDirWinViewModel : WindowBindBase
    {
        private SaveLastOutDirInfo model = new SaveLastOutDirInfo();
        private string _DirPath;
        private string waterInfo;
        private AdapterInfo _AdapterInfo;
        private FileInfomation _FileInfomation;
        private DelegateCommand _CmdBrowseDir;
        private DelegateCommand _CmdSaveToFile;
        private GridEditor _Editor;
        private bool isSaveBusy=false;

        protected override void OnViewLoaded()
        {
            // 按连接和模板恢复上一次的输出目录
            Model = SaveLastOutDirHelper.GetSaveLastOutDirInfo(AdapterInfo, FileInfomation);
            // Model.DirPath is passed raw. Passing the DirPath getter's value would store the
            // adapter and template suffix, and the getter would then add it a second time.
            DirPath = Model.DirPath;
            this.waterInfo = "";
        }
        public SaveLastOutDirInfo Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        public string DirPath
        {
            get
            {
                // Example for a "$" template: model.DirPath D:\out\, adapter db1 and ShortDirName
                // $Models give D:\out\db1\$Models\. The parts are joined as they are, so
                // model.DirPath needs its own trailing separator. The setter stores only the raw
                // folder.
                if (FileInfomation != null && FileInfomation.ShortDirName.StartsWith("$") && AdapterInfo != null)
                {
                    return model.DirPath + this.AdapterInfo.Name + @"\" + FileInfomation.ShortDirName + @"\";
                }
                else if (FileInfo != null && FileInfo.Extension.Equals(".js",StringComparison.OrdinalIgnoreCase))
                {
                    // A .js template gets its ShortName added to the folder the same way.
                    return model.DirPath + this.FileInfo.ShortName;
                }
                return model.DirPath;
            }

            set
            {
                model.DirPath = value;
                _DirPath = value;
                RaisePropertyChanged(nameof(DirPath));
            }
        }
        public string WaterInfo
        {
            get
            {
                string ts = "";
                // Gives a backslash when DirPath contains a backslash or //, otherwise an empty
                // string. The result also overwrites the waterInfo field.
                if (DirPath != null && (DirPath.Contains("\\") || DirPath.Contains("//")))
                    ts += @"\";
                return waterInfo = ts;
            }

            set
            {
                waterInfo = value;
            }
        }
        public AdapterInfo AdapterInfo
        {
            get
            {
                return _AdapterInfo;
            }

            set
            {
                _AdapterInfo = value;
                // AdapterInfo feeds the DirPath getter, so its change is announced under DirPath.
                RaisePropertyChanged(nameof(DirPath));
            }
        }
        public FileInfomation FileInfomation
        {
            get
            {
                return _FileInfomation;
            }

            set
            {
                _FileInfomation = value;

            }
        }

        public DelegateCommand CmdBrowseDir
    => _CmdBrowseDir ?? (_CmdBrowseDir = new DelegateCommand(ExecuteCmdBrowseDir));

        void ExecuteCmdBrowseDir()
        {
            var dir = ProjectCreateHelper.DialogDir();
            // Only a non-null dialog result replaces the folder.
            if (dir != null)
            {
                DirPath = dir;
            }
        }

        public DelegateCommand CmdSaveToFile =>
            _CmdSaveToFile ?? (_CmdSaveToFile = new DelegateCommand(ExecuteCmdSaveToFile, CanExecuteCmdSaveToFile)); 
        public GridEditor Editor
        {
            get
            {
                return _Editor;
            }

            set
            {
                _Editor = value;
            }
        }

        async void ExecuteCmdSaveToFile()
        {
            if (FileInfomation != null)
            {
                // Only "$" templates and editor-only saves go through Save(). A plain template
                // writes its stored bytes directly, without the busy guard, the message or
                // remembering the folder. The window closes after every branch.
                if (FileInfomation.ShortDirName.StartsWith("$"))
                {
                    await Save();
                }
                else
                {
                    string tofilepath = FileInfomation;
                    Save(tofilepath, FileInfomation.Bytes);
                }
            }
            else if (Editor != null)
            {
                await Save();
            }
            this.Close();
            
        }

        private async Task Save()
        {
            // Blocks a second save while the first is still awaiting generation.
            if (this.isSaveBusy)
            {
                System.Windows.MessageBox.Show("正在保存,请稍后...");
                return;
            }

            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            isSaveBusy = true;
            // Cleared on each run, so the message lists only this run's files and error.
            savedFiles.Clear();
            saveError = null;
            try
            {
                if (FileInfomation != null)
            {
                if (FileInfomation.ShortDirName.StartsWith("$"))
                {
                    // Checks the raw folder, not the DirPath getter, whose suffix would make it
                    // non-empty.
                    if (string.IsNullOrEmpty(Model.DirPath))
                    {
                        throw new DirectoryNotFoundException("输出目录未设置！");
                    }
                    if (!FileInfomation.ShortDirName.Contains("当前表"))
                    {
                        // When the folder name lacks 当前表, one file is generated against
                        // TableInfo.NewTableInfo and named like the template.
                        var str = await GenProcessor.Gen(Editor.CodeContent, this.AdapterInfo, TableInfo.NewTableInfo) as string;
                        string tofilepath = Path.Combine(DirPath, FileInfomation.Name);
                            Save(tofilepath, Encoding.UTF8.GetBytes(str));
                    }
                    else
                    {

                        foreach (var v in this.AdapterInfo.Tables)
                        {
                            var info = v;
                            if(info.IsSelect)
                        {

                            // Each selected table is generated with its own TableInfo. For
                            // example, table Users with template a.cs ends up as Users.cs in
                            // DirPath.
                            var str = await GenProcessor.Gen(Editor.CodeContent, this.AdapterInfo, info) as string;
                            // 每个表一个文件，以表名命名，扩展名同模板
                            string tofilepath = Path.Combine(DirPath, info.Name + Path.GetExtension(FileInfomation.Name));
                                Save(tofilepath, Encoding.UTF8.GetBytes(str));
                            }
                        }
                    }
                }
                else
                {
                    // The editor text replaces the template's stored bytes before they are written
                    // back to its own path.
                    FileInfomation.Bytes = Encoding.UTF8.GetBytes(Editor.CodeContent);
                    string tofilepath = FileInfomation;
                        Save(tofilepath, FileInfomation.Bytes);
                }
            }
                
                if (FileInfomation != null && FileInfomation.ShortDirName.StartsWith("$"))
                {
                    // Reached only when every write succeeded, because an exception skips it.
                    SaveLastOutDirHelper.Save(FileInfomation, Model, AdapterInfo);
                }
            } catch(Exception e) { saveError = e.Message; }

            // Reached after every outcome, because the catch takes any exception. Files written
            // before a failure stay on disk but are not named in the failure message.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            isSaveBusy = false;
            System.Windows.MessageBox.Show(saveError == null ? "保存至" + DirPath + "成功：" + string.Join("，", savedFiles) : "保存失败：" + saveError);
        }

        /// <summary>
        /// 写入的文件
        /// </summary>
        readonly System.Collections.Generic.List<string> savedFiles = new System.Collections.Generic.List<string>();

        /// <summary>
        /// 保存失败的原因
        /// </summary>
        string saveError;

        /// <summary>
        /// 写入文件，目录不存在时建立
        /// </summary>
        private void Save(string tofilepath, byte[] bytes)
        {
            CheckDir(tofilepath);
            File.WriteAllBytes(tofilepath, bytes);
            savedFiles.Add(tofilepath);
        }

        /// <summary>
        /// 模板文件
        /// </summary>
        public FileInfomation FileInfo
        {
            get { return FileInfomation; }
        }

        private void CheckDir(string tofilepath)
        {
            // The folder is prepared only when the file is missing, since an existing file means
            // its folder exists.
            if (!File.Exists(tofilepath))
            {
                FileInfoHelper.CreateFilePath(tofilepath);
            }
        }

        private bool CanExecuteCmdSaveToFile()
        {
            // Always true, so the command never disables the save button; isSaveBusy does the
            // guarding instead.
            return true;
        }
    }
}
