/*
 * Backs a dialog that creates, renames or copies a file or folder at the path held in
 * FileInfo.appendPath. The caller sets Title before the view loads, and OnViewLoaded maps it to
 * IsModify, IsFile and the label texts. For the rename and copy titles, IsFile stays as the caller
 * set it. CmdConfirm runs ExecuteCmdConfirm, which picks create, copy or move from IsModify, Title
 * and IsFile, and shows any error in a message box. It closes the window only once something
 * exists at the target path. New map files get their starting bytes from MapFun when IsEidtMap is
 * set.
 */
using CodeGeneration.Servers;
using CodeGeneration.Servers.Cls;
using CodingUtils;
using DbModels.Encryption;
using DbModels.TemplateInfos;
using LYPUtils.Extends;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;

namespace CodeGeneration.ViewModels
{
    partial class AddFileOrDirWinViewModel : WindowBindBase
    {
        private string title;
        private bool _IsEidtMap;
        private Func<byte[]> _MapFun;
        private bool _IsAddProject;
        private bool _IsModify;
        private bool _IsFile;
        private string fileName;
        private string _ModifyLab;
        private string _ConfirmContent;
        private FileInfomation fileInfo;
        internal string AddToPathFile;
        private DelegateCommand _CmdConfirm;

        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
                // Setting the title for a new file or project also clears IsModify at once, before
                // OnViewLoaded does it again.
                if (value == "新建文件或项目")
                    this.IsModify = false;
            }
        }

        public bool IsEidtMap
        {
            get
            {
                return _IsEidtMap;
            }

            set
            {
                _IsEidtMap = value;
            }
        }

        public Func<byte[]> MapFun
        {
            get
            {
                return _MapFun;
            }

            set
            {
                _MapFun = value;
            }
        }

        protected override void OnViewLoaded()
        {
            // The title chooses the mode. The two specific new titles fix IsFile, and the rename
            // and copy titles leave IsFile as the caller set it. The generic new title sets only
            // IsModify and leaves ModifyLab and ConfirmContent unset. Any other title changes
            // nothing.
            switch (this.Title)
            {
                case "新建文件或项目":
                    IsModify = false;
                    break;
                case "新建文件":
                    this.IsFile = true;
                    this.setModifyText("新建");
                    break;
                case "新建项目":
                    this.IsFile = false;
                    this.setModifyText("新建");
                    break;
                case "修改名称":
                    this.setModifyText("修改");
                    break;
                case "复制文件或项目":
                    this.setModifyText("复制");
                    break;
                default:
                    break;
            }
        }

        public bool IsAddProject
        {
            get
            {
                return _IsAddProject;
            }

            set
            {
                _IsAddProject = value;
            }
        }

        public bool IsModify
        {
            get
            {
                return _IsModify;
            }

            set
            {
                _IsModify = value;
            }
        }

        public bool IsFile
        {
            get
            {
                return _IsFile;
            }

            set
            {
                _IsFile = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        public string ModifyLab
        {
            get
            {
                return _ModifyLab;
            }

            set
            {
                _ModifyLab = value;
            }
        }

        public string ConfirmContent
        {
            get
            {
                return _ConfirmContent;
            }

            set
            {
                _ConfirmContent = value;
            }
        }

        public FileInfomation FileInfo
        {
            get
            {
                // Created on first read. ExecuteCmdConfirm reads FileInfo before it touches the
                // fileInfo field, so that field is never null there.
                if (fileInfo == null)
                    fileInfo = new FileInfomation();
                return fileInfo;
            }

            set
            {
                fileInfo = value;
            }
        }

        public DelegateCommand CmdConfirm =>
            _CmdConfirm ?? (_CmdConfirm = new DelegateCommand(ExecuteCmdConfirm, CanExecuteCmdConfirm));

        void ExecuteCmdConfirm()
        {
            // The target path for every branch: the new entry, the copy, or the new name of a
            // renamed item.
            string basepath = FileInfo.appendPath;
            switch (this.IsModify)
            {
                case false:
                    // A new entry is created unless a file or folder of that name exists; then
                    // only the warning is shown.
                    if (CheckExits(basepath))
                        return;
                    WriteFileOrCreateDir(basepath);
                    break;
                case true:
                    if (this.Title.Equals("复制文件或项目") && this.IsFile)
                    {
                        // 已有的文件不被复制的文件覆盖
                        if (CheckExits(basepath))
                            return;
                        // A copied file is written to the target from FileInfo.Bytes, the bytes
                        // held for the source.
                        WriteFileByBytes(basepath, FileInfo.Bytes);
                    }
                    else if (this.Title.Equals("复制文件或项目"))
                    {
                        try
                        {
                            // An existing target folder is raised as an exception, so the same
                            // catch shows it and stops.
                            bool suc= Directory.Exists(fileInfo.appendPath);
                            if (suc)
                                throw new Exception("项目已存在!");
                            FileInfoHelper.DirectoryCopy(FileInfo.GetFullDirName(), fileInfo.GetFullDirName(), FileInfo.GetFileName());
                        }
                        catch(Exception e)
                        {
                            System.Windows.MessageBox.Show(e.Message);
                            return;
                        }
                    }
                    else if (this.IsFile)
                    {
                        try
                        {
                            // The source path comes from FileInfomation's implicit conversion to
                            // string. File.Move throws when the target already exists, and that
                            // message is shown.
                            File.Move(fileInfo, fileInfo.appendPath);
                        }
                        catch(Exception e)
                        {
                            System.Windows.MessageBox.Show(e.Message);
                            return;
                        }
                    }
                    else
                        try
                        {
                            // Folder rename, handled the same way as the file rename above.
                            Directory.Move(fileInfo, fileInfo.appendPath);
                        }
                        catch (Exception e)
                        {
                            System.Windows.MessageBox.Show(e.Message);
                            return;
                        }
                    break;
            }
            // Every branch that does not return here reports success and closes, including the
            // create path, unless its error (already shown) left no file or folder there.
            if (!File.Exists(basepath) && !Directory.Exists(basepath))
                return;
            System.Windows.MessageBox.Show("执行成功!");
            this.Close();
        }

        private void WriteFileOrCreateDir(string basepath)
        {
            // The parent folder is created first. Directory.CreateDirectory builds every missing
            // level, so a new entry can sit several levels below existing folders.
            var parent = FileInfoHelper.GetDirParent(basepath);
            bool isExits = Directory.Exists(parent);
            try
            {
                if (!isExits)
                    Directory.CreateDirectory(parent);
                // A file ends here; only a folder goes on to the creation step below.
                if (this.IsFile == true)
                {
                    // A new map file gets the map's starter content; any other new file a comment
                    // with its own path, in the system default encoding.
                    WriteFileByBytes(basepath, IsEidtMap && MapFun != null ? MapFun() : Encoding.Default.GetBytes("/*" + basepath + "*/"));
                    return;
                }
                isExits = Directory.Exists(basepath);
                if (!isExits)
                {
                    Directory.CreateDirectory(basepath);
                }
            }
            catch(Exception e)
            {
                // Errors are shown but not passed on. When nothing was created, ExecuteCmdConfirm
                // finds no entry at the path and stays open without the success message.
                System.Windows.MessageBox.Show(e.Message);
            }
        }

        private void WriteFileByBytes(string filename, byte[] bytes)
        {
            // This directory step runs outside the try, so a failure here reaches the caller
            // instead of a message box. Only creating and writing the file are caught.
            string dir = FileInfoHelper.GetDirParent(filename);
            bool isExits = Directory.Exists(dir);
            if (!isExits)
                Directory.CreateDirectory(dir);
            isExits = File.Exists(filename);
            try
            {
                if (!isExits)
                {
                    File.Create(filename).Close();
                }
                File.WriteAllBytes(filename, bytes);
            }
            catch(Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Reports an existing file or folder of that name.
        /// </summary>
        private bool CheckExits(string addToPathFile)
        {
            // Both kinds are checked, so a folder blocks a file of the same name and a file blocks
            // a folder.
            var isExits = Directory.Exists(addToPathFile) || File.Exists(addToPathFile);
            if (isExits)
            {
                System.Windows.MessageBox.Show("文件或项目已存在：" + addToPathFile);
            }
            return isExits;
        }

        /// <summary>
        /// 按操作设置按钮和标签文字：新建时为添加，修改、复制时为修改已有的文件或项目
        /// </summary>
        void setModifyText(string text)
        {
            // Example: "修改" gives IsModify true, ModifyLab "修改名称" and ConfirmContent "修改"; "新建"
            // gives IsModify false.
            IsModify = text != "新建";
            ModifyLab = text + "名称";
            ConfirmContent = text;
        }

        private bool CanExecuteCmdConfirm()
        {
            // Always true, so the command never disables the confirm button.
            return true;
        }
    }
}
