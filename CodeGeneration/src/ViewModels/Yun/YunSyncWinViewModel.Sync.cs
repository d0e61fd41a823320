/*
 * Lists the local template tree and the cloud directories when the sync window opens, and
 * refreshes the window's commands as the selection changes. HandelResponse runs the success action
 * for a service result, or else shows the error and hands the code to ProcessUserRetcode.
 * AddOrModifyYunDir opens the directory dialog for a new or renamed cloud directory and reloads
 * the cloud list when it is confirmed.
 */
using System;
using CodeGeneration.Views.Yun;
using DbModels;
using GalveLor.RetModels;
using LYPUtils;
using LYPUtils.Messages;
using SaveData.Yun;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// 云同步窗体：加载、选择和对话框
    /// </summary>
    internal partial class YunSyncWinViewModel
    {
        /// <summary>
        /// 模板的根目录，云目录没有对应的本地目录时下载到这里
        /// </summary>
        string defaultTemplateDir
        {
            get { return SaveYunHandleUtils.GetTemplateDirRootPath(); }
        }

        /// <summary>
        /// 打开时列出本地模板目录和云目录
        /// </summary>
        protected override void OnViewLoaded()
        {
            DirUtils.CreateFileList(defaultTemplateDir, ObsFiles);
            InitServiceTemplates(null, false);
        }

        /// <summary>
        /// 当前云目录跟随选择
        /// </summary>
        void OnSelectServiceFileinfoChanged()
        {
            SetCurrentDir();
            RaiseCommands();
        }

        void OnCurrentFileInfomationChanged()
        {
            RaiseCommands();
        }

        /// <summary>
        /// Re-queries CanExecute on all seven commands; both selection handlers call it.
        /// </summary>
        void RaiseCommands()
        {
            CmdUploadYun.RaiseCanExecuteChanged();
            CmdDelete.RaiseCanExecuteChanged();
            CmdUploadYunSelect.RaiseCanExecuteChanged();
            CmdNewDir.RaiseCanExecuteChanged();
            CmdDownLoadLocalSelect.RaiseCanExecuteChanged();
            CmdModifySeviceDir.RaiseCanExecuteChanged();
            CmdDownloadSelect.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// 服务的返回：成功时执行ok，否则提示（31、32交给NetWorkHelper）
        /// </summary>
        void HandelResponse(RetCode retCode, Action<RetCode> ok)
        {
            if (retCode.IsSuccess())
            {
                ok(retCode);
                return;
            }
            TopMsgError($"失败:{retCode.ResultCode},{retCode.Message}");
            ProcessUserRetcode(retCode);
        }

        void NoticationSuccess(string msg)
        {
            TopMsgSuccess(msg);
        }

        /// <summary>
        /// 选择本地目录，取消时为null
        /// </summary>
        string ChooseFolder()
        {
            var folder = new System.Windows.Forms.FolderBrowserDialog();
            // Returns null for Cancel or any result other than OK.
            return folder.ShowDialog() == System.Windows.Forms.DialogResult.OK ? folder.SelectedPath : null;
        }

        /// <summary>
        /// 在云目录下新建目录（isModify为false），或修改云目录的名称；确定后刷新
        /// </summary>
        internal void AddOrModifyYunDir(ServiceFileinfo serviceFileinfo, bool isModify)
        {
            var win = new AddOrModifyYunDirWin();
            var viewModel = (AddOrModifyYunDirWinViewModel)win.DataContext;
            viewModel.IsModify = isModify;
            // For a rename, the directory itself is edited under its parent. For a new directory,
            // the given directory becomes the parent and the name starts empty.
            viewModel.SeviceInfo = isModify ? serviceFileinfo : null;
            viewModel.ParentSeviceInfo = isModify ? serviceFileinfo.ParentSdir() : serviceFileinfo;
            viewModel.FileName = isModify ? serviceFileinfo.Name : "";
            // Only a true dialog result reloads the cloud list; closing or cancelling leaves the
            // list as it was.
            if (win.ShowD() == true)
            {
                InitServiceTemplates(null, false);
            }
        }
    }
}
