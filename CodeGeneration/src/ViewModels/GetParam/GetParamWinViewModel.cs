/*
 * View model for a window listing generator parameters: it keeps the full list in OrgParams, shows
 * a case-insensitive filtered copy in ObsParams driven by SearchText, and tracks the picked row in
 * SelectModel. Its commands close the window with an OK result, open file or folder pickers that
 * write the chosen path into a parameter, reset the selected parameter to its default, and clear
 * the filter. The pickers and the default reset all read Param.Used, so Param must be set before
 * they run, and GenerateModel must be set before a file browse that falls back to the output file.
 */
using Prism.Commands;
using System;
using Prism.Mvvm;
using System.Windows;
using DbModels;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using SOLVARIAUtilsExtends;
using SOLVARIAUtils;

namespace CodeGeneration.ViewModels.GetParam
{
    internal class GetParamWinViewModel : WindowBindBase
    {
        #region 属性

        public GenerateModel GenerateModel { get; set; }

        /// <summary>
        /// 过滤后的源列表
        /// </summary>
        private ObservableCollection<ParamBase> _ObsParams;
        /// <summary>
        /// Replaced with a new collection on each filter change rather than edited in place, so
        /// bound views receive a fresh list.
        /// </summary>
        public ObservableCollection<ParamBase> ObsParams
        {
            get { return _ObsParams; }
            set { _ObsParams = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// 原始列表
        /// </summary>
        public List<ParamBase> OrgParams { get; set; } = new List<ParamBase>();

        /// <summary>
        /// 搜索字符串
        /// </summary>
        private string _SearchText;
        public string SearchText
        {
            get { return _SearchText; }
            set
            {
                _SearchText = value;
                RaisePropertyChanged();
                // Keeps parameters whose ParamName contains the text ignoring case, and all of
                // them when the text is null or empty; e.g. "path" keeps "OutPath" and "PathRoot".
                // OrgParams is read only here, so entries added later show after the next
                // SearchText change.
                ObsParams = new ObservableCollection<ParamBase>(OrgParams.Where(p => p.ParamName.ToLower().Contains((SearchText ?? "").ToLower())).ToList());
            }
        }

        /// <summary>
        /// 选择的项
        /// </summary>
        private ParamBase _SelectModel;
        /// <summary>
        /// 项
        /// </summary>
        public ParamBase SelectModel
        {
            get { return _SelectModel; }
            set { _SelectModel = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// 标题
        /// </summary>
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// 生成器参数
        /// </summary>
        private Param _Param;
        /// <summary>
        /// The setter raises no change notification, so bindings to Param are not refreshed when it
        /// is replaced.
        /// </summary>
        public Param Param
        {
            get { return _Param; }
            set { _Param = value; }
        }

        #endregion

        #region 事件

        #region 方法

        
        protected override void OnViewLoaded()
        {

        }

        #endregion

        #region 确认按钮
        private DelegateCommand _CmdConfirm;
        /// <summary>
        /// Can-execute always returns true, so the button is never disabled.
        /// </summary>
        public DelegateCommand CmdConfirm => _CmdConfirm ?? (_CmdConfirm = new DelegateCommand(ExecuteCmdConfirm, delegate { return true; }));
        private void ExecuteCmdConfirm()
        {
            CloseWinByOk();
        }
        #endregion

        #region 打开文件按钮
        private DelegateCommand<FileParam> _CmdBrowseFile;
        public DelegateCommand<FileParam> CmdBrowseFile => _CmdBrowseFile ?? (_CmdBrowseFile = new DelegateCommand<FileParam>(ExecuteCmdBrowseFile, delegate { return true; }));
        private void ExecuteCmdBrowseFile(FileParam fileParam)
        {
            // Starts from the file already stored for this parameter, looked up with
            // Param.Used.CurOrGlobal; null means none is stored.
            string ck = Param.GetFileName(fileParam.File, Param.Used.CurOrGlobal);
            if (ck == null)
            {
                // With no stored file, walks up from the application's base folder to the first
                // folder named exactly CodeGeneration and proposes the configured output file
                // there; e.g. a base folder ...\CodeGeneration\bin\Debug gives
                // ...\CodeGeneration\<OutFileName>. If the root is passed without a match, the
                // start path stays empty.
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                string file = "";
                while (true)
                {
                    if (dir != null && dir.Exists)
                    {
                        // Trimming separators before splitting keeps a trailing separator from
                        // making the last segment empty.
                        if (dir.FullName.NotNull().Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar).LastOrDefault() == nameof(CodeGeneration))
                        {
                            file = Path.Combine(dir.FullName, GenerateModel.Config.OutFileName ?? string.Empty);
                            break;
                        }
                        dir = dir.Parent;
                    }
                    else
                    {
                        break;
                    }
                }
                ck = file;
            }
            // A cancelled dialog, false or null, leaves the parameter unchanged.
            bool? a = DialogHelper.OpenFileDialog(out string path, @File.ExistsRelativeAbsolute(ck));
            if (a == true)
            {
                // The picked path is stored through the parameter itself, in the scope Param.Used
                // gives.
                fileParam.SetParam(path, Param.Used);
            }
        }
        #endregion

        #region 打开文件夹按钮
        private DelegateCommand<DirParam> _CmdBrowseDir;
        public DelegateCommand<DirParam> CmdBrowseDir => _CmdBrowseDir ?? (_CmdBrowseDir = new DelegateCommand<DirParam>(ExecuteCmdBrowseDir, delegate { return true; }));
        private void ExecuteCmdBrowseDir(DirParam dirParam)
        {
            // The folder dialog starts at the parameter's stored folder, looked up the same way as
            // the file in ExecuteCmdBrowseFile.
            bool? a = DialogHelper.OpenFolderDialog(out string path, @Param.GetFolder(dirParam.Dir, Param.Used.CurOrGlobal));
            if (a == true)
            {
                dirParam.SetParam(path, Param.Used);
            }
        }
        #endregion

        #region 使用默认值按钮
        private DelegateCommand _CmdDefault;
        public DelegateCommand CmdDefault => _CmdDefault ?? (_CmdDefault = new DelegateCommand(ExecuteCmdDefault, delegate { return true; }));
        private void ExecuteCmdDefault()
        {
            // 没有选中的项时不做什么
            if (SelectModel == null)
                return;
            // Writes the parameter's own Default back into it in the scope of Param.Used.
            SelectModel.SetParam(SelectModel.Default, Param.Used, true);
        }
        #endregion

        #region 修改列表过滤文本
        private DelegateCommand _CmdClearSearchText;
        public DelegateCommand CmdClearSearchText => _CmdClearSearchText ?? (_CmdClearSearchText = new DelegateCommand(ExecuteCmdClearSearchText, delegate { return true; }));
        private void ExecuteCmdClearSearchText()
        {
            // Setting the property rather than the field reruns the filter, so the full list is
            // shown again.
            SearchText = "";
        }
        #endregion
        #endregion
    }
}
