/*
 * When the view loads, a path pair is obtained from FilePathChoose, each immediate subdirectory of
 * its second entry is listed with its total file size, and the list is wrapped under one
 * placeholder root node in ObsFiles for binding. Confirming stores the selected node's path in
 * SelectedPath (or FilePathChoose's second entry when nothing usable is selected) and then closes
 * the window.
 */
using DbModels;
using DbModels.TemplateInfos;
using CodeGeneration.Properties;
using LYPUtils;
using LYPUtilsExtends;
using Prism.Commands;
using Prism.Mvvm;
using PropertyChanged;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace CodeGeneration.ViewModels.Yun
{
    class SelectDownloadPathWinViewModel : BindBusyWinViewModel
    {
        protected override void OnViewLoaded()
        {
            this.InitObsFiles();
        }
        private void InitObsFiles()
        {
            var path = FilesOP.FilesOperate.FilePathChoose();
            long filesize = 0;
            // Scanning happens only when the first entry is non-empty, while the directory
            // actually read is the second entry.
            if (!string.IsNullOrEmpty(path[0]))
            {
                DirectoryInfo dir = new DirectoryInfo(path[1]);
                DirectoryInfo[] dirs = dir.GetDirectories();
                var _obsFiles = new ObservableCollection<FileInfomation>(
                        dirs.Select(d =>
                        {
                            // filesize is one variable shared by every lambda call, so it must be
                            // reset per directory; for example, files of 100 and 200 bytes leave
                            // 300 before conversion.
                            filesize = 0;
                            d.ForeachFiles(file =>
                            {
                                filesize += file.Length;
                                return true;
                            });
                            return new FileInfomation() { Children = new List<FileInfomation>(), FilePath = d.FullName, FileName = d.Name, FileSize = FilesOP.FilesOperate.convertFileSize(filesize), ChildNodes = new List<FileInfomation>() };
                        })
                    );
                this.initDirs(_obsFiles);
            }
        }
        private void initDirs(ObservableCollection<FileInfomation> _obsFiles)
        {
            //只循环局部var
            ObsFiles = new ObservableCollection<FileInfomation>() { new FileInfomation()
            {
                // The subdirectories become children of a root node that has no FilePath.
                Children =new List<FileInfomation> (_obsFiles),
                FileName="请选择一个目录"
            } };
        }
        public ObservableCollection<FileInfomation> ObsFiles { get; set; }
        public FileInfomation CurrentFileInfomation { get; set; }

        public DelegateCommand CmdConfirm
        {
            get
            {
                // A new command is built on every get, and CanExecuteCmdConfirm always allows it.
                return new DelegateCommand(this.ExecuteCmdConfirm, this.CanExecuteCmdConfirm);
            }
        }
        private void ExecuteCmdConfirm()
        {
            this.SetBusy(true);
            try
            {
                SetSelectedPath();

            }
            catch (Yj.BusinessException businessexception)
            {
                this.ShowErrorNotification(businessexception);
            }
            catch (Exception ex) { this.ShowErrorNotification("出现错误" + ex.ToString()); }
            finally
            {
                this.SetBusy(false);
                // Close runs in finally, so the window closes even after an error, and
                // SelectedPath may then remain null.
                this.Close();
            }
        }
        private bool CanExecuteCmdConfirm()
        {
            return true;
        }
        /// <summary>
        /// 选择的下载目录：选中的目录，选中根节点或没有选中时为模板目录
        /// </summary>
        private void SetSelectedPath()
        {
            // A null selection or null FilePath falls back to calling FilePathChoose again and
            // taking its second entry.
            SelectedPath = CurrentFileInfomation?.FilePath ?? FilesOP.FilesOperate.FilePathChoose()[1];
        }

        /// <summary>
        /// 选择的下载目录，没有确定时为null
        /// </summary>
        public string SelectedPath { get; private set; }
    }
}
