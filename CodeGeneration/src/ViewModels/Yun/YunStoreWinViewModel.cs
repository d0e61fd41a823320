/*
 * Drives the cloud store window, which lists shared projects page by page, searches them, and runs
 * per-item commands for voting, downloading and review. The constructor creates the commands, and
 * OnViewLoaded fills the language list and sets CurrentPage to 1, whose change loads the first
 * page. Search matches text against one field of the locally held project list, records the
 * matches in searchResult, and shows the first page of them. Voting, review and the upload page
 * all go through the web API of the current user, and results are reported through the base
 * class's top notices and ProcessUserRetcode.
 */
using CodeGeneration.CodeTemplate;
using CodeGeneration.CodeTemplate.DbManage;
using CodeGeneration.Helps;
using CodeGeneration.UserControls.YunShareDirTree;
using ICSharpCode.AvalonEdit.Highlighting;
using DbModels;
using Nav;
using Notifications.Wpf;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalveLor;
using GalveLor.Api;
using GalveLor.Entity;
using GalveLor.RetModels;
using LYPUtils;

namespace CodeGeneration.ViewModels.Yun
{
    partial class YunStoreWinViewModel : BindCanNitoficationBusyWinViewModelBase
    {
        /// <summary>
        /// None of these commands is given a can-execute check, so each stays enabled and does its
        /// own null checks on the item it receives.
        /// </summary>
        public YunStoreWinViewModel()
        {
            CmdSearch = new DelegateCommand(ExecuteCmdSearch);
            CmdNavgate = new DelegateCommand<Navigation>(ExecuteCmdNavgate);
            CmdTP = new DelegateCommand<SharesEntity>(ExecuteCmdTP);
            CmdDownload = new DelegateCommand<SharesEntity>(ExecuteCmdDownload);
            CmdVertify = new DelegateCommand<SharesEntity>(ExecuteCmdVertify);
            CmdValidPass = new DelegateCommand<SharesEntity>(ExecuteCmdValidPass);
            CmdNotValidPass = new DelegateCommand<SharesEntity>(ExecuteCmdNotValidPass);
            CmdMakeTemplate = new DelegateCommand(ExecuteCmdMakeTemplate);
        }

        /// <summary>
        /// Only code in the same assembly can set this.
        /// </summary>
        public Navigation Nav { get; internal set; }
        protected override void OnViewLoaded()
        {
            ObsLanguages = new ObservableCollection<string>(LanguagesHelp.Names);
            // 第一页（CurrentPage改变时取得）
            CurrentPage = 1;

        }

        #region 工具栏绑定区域
        /// <summary>
        /// 当前选中的代码语言
        /// </summary>
        public string SelectedLanguage { get; set; }
        /// <summary>
        /// 支持的代码语言集合
        /// </summary>
        public ObservableCollection<string> ObsLanguages { get; set; }
        /// <summary>
        /// 地址栏绑定的文本路径
        /// </summary>
        public string SearchText { get; set; }
        /// <summary>
        /// 当前列表标题
        /// </summary>
        public string ListTitle { get; set; }
        /// <summary>
        /// 当前登陆的用户
        /// </summary>
        public UserModel User
        {
            // The current login is read from BaseWindow on every access and is not cached here, so
            // it can be null when nobody is logged in.
            get
            {
                return BaseWindow.Instance.userInfo;
            }
        }
        #endregion
        #region 分页相关
        /// <summary>
        /// 总条数
        /// </summary>
        public int TotalNum { get; set; }
        /// <summary>
        /// 每页显示
        /// </summary>
        public int PageSize { get; set; } = 10;
        /// <summary>
        /// 当前页数
        /// </summary>
        public int CurrentPage { get; set; }

        #endregion

        #region 列表绑定区
        public ObservableCollection<SharesEntity> ObsList { get; set; }
        #endregion

        #region 命令

        #region 搜索命令
        public DelegateCommand CmdSearch { get; }

        /// <summary>
        /// 执行搜索命令
        /// </summary>
        void ExecuteCmdSearch()
        {
            TopMsgNotices("开始搜索...", Direction.Left);
            string filter = "";
            // A null SearchText is treated as empty, and lowercasing here together with
            // lowercasing the field values below makes matching case-insensitive.
            var tmp = (SearchText ?? "").ToLower();
            var projects = new List<SharesEntity>();
            // Prefixes are tested with Contains in this order, so they can appear anywhere in the
            // text, and "name:" wins over the others when several are present.
            if (tmp.Contains("name:"))
            {
                filter = "SHARE_NAME";

            }
            else if (tmp.Contains("f:"))
            {
                filter = "FUNCTION_DESCRIPTION";

            }
            else if (tmp.Contains("s:"))
            {
                filter = "SHARE_INFO";

            }
            else if (tmp.Contains("md5:"))
            {
                filter = "SHARE_FILEMD5";
            }
            if (!string.IsNullOrWhiteSpace(filter))
            {
                // For "name:demo" the index is 5 and tmp becomes "demo". For a bare "name:" the
                // length 5 is less than 6, so nothing is searched and no message is shown.
                var index = tmp.IndexOf(":") + 1;
                if (tmp.Length >= index + 1)
                {
                    tmp = tmp.Substring(index);
                    TopMsgSuccess("过滤条件:" + filter, 1);
                    TopMsgSuccess("搜索条件:" + tmp, 1);
                    // Matching is done against the chosen field of every project in the store.
                    foreach (var item in BaseWindow.Instance.projects)
                    {
                        // A field that is null counts as empty text, so it never matches a
                        // non-empty search value.
                        if ((item.GetFilterValue(filter) ?? "").ToLower().Contains(tmp))
                        {
                            projects.Add(item);
                        }
                    }
                    // The matches are reversed before display, so the last project in the source
                    // list is shown first.
                    projects.Reverse();
                    // The result is kept before the page is reset, so the page change pages in it.
                    searchResult = projects;
                    ListTitle = "搜索结果...";
                    TotalNum = projects.Count;
                    CurrentPage = 1;
                    // Only the first PageSize items are shown; with the default of 10, 23 matches
                    // give TotalNum 23 and ten rows.
                    ObsList = new ObservableCollection<SharesEntity>(projects.Take(PageSize));

                }

            }
            else
            {
                // This message appears only when no prefix is recognized. A recognized prefix with
                // no matches shows an empty list instead.
                TopMsgSuccess("搜索未找到匹配!", 1);
            }

        }
        #endregion

        #region 上传命令
        /// <summary>
        /// 上传页面导航命令
        /// <para>用于前往上传页面</para>
        /// </summary>
        public DelegateCommand<Navigation> CmdNavgate { get; }

        /// <summary>
        /// A null navigation target does nothing at all.
        /// </summary>
        void ExecuteCmdNavgate(Navigation navigation)
        {
            if (navigation != null)
            {
                var u = BaseWindow.Instance.userInfo ?? new UserModel();
                // Only Admin and User identities may navigate to the upload page; nobody logged in
                // is a Visitor.
                if (u.Identify == GalveLor.UserIdentify.Admin || u.Identify == GalveLor.UserIdentify.User)
                {
                    NavigationYun(BaseWindow.Navigations, navigation);
                }
                else
                {
                    TopMsgWarnings("没有上传的权限,一级审核通过后,换取权限");
                    if (u.Identify == GalveLor.UserIdentify.Visitor)
                    {
                        // MsgBox.Info returning true is treated as OK; any other answer, including
                        // null, cancels.
                        var msg = MsgBox.Info("你还没有登陆,是否登陆?", ViewFromView) == true ? MessageBoxResult.OK : MessageBoxResult.Cancel;
                        if (msg == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                        else
                        {
                            // The login window opens modally over this view. The upload navigation
                            // is not retried after it closes.
                            var win = new Views.User.LoginWin() { Owner = ViewFromView };
                            win.ShowDialog();

                        }
                    }
                }

            }
        }
        #endregion
        #region 点赞命令
        public DelegateCommand<SharesEntity> CmdTP { get; }

        void ExecuteCmdTP(SharesEntity sharesEntity)
        {
            if (sharesEntity != null)
            {
                TouPao(this, sharesEntity);
            }
        }
        /// <summary>
        /// This is shared so other view models can vote. TP equal to 0 means voted in this run, and
        /// null means not voted; the service refuses a second vote.
        /// </summary>
        internal static void TouPao(BindCanNitoficationBusyWinViewModelBase viewmodel, SharesEntity sharesEntity)
        {
            viewmodel.TopMsgNotices("正在搜索信息.请稍后...", Direction.Left);
            // The API object is obtained before the null check, so it is created even when the
            // entity turns out to be null.
            var api = vUserWebApi.GetApi(BaseWindow.Instance.userInfo);
            if (sharesEntity != null)
            {
                viewmodel.TopMsgNotices("正在投票..请稍后...", Direction.Left);

                // On success the local TP is toggled: 0 becomes null with a cancel message, and
                // any other value, including null, becomes 0.
                var ret = api.TP(sharesEntity.ID);

                if (ret.Result == RetCode.Success)
                {
                    if (sharesEntity.TP == 0)
                    {
                        sharesEntity.TP = null;
                        viewmodel.TopMsgSuccess("取消投票成功!");
                    }
                    else
                    {
                        sharesEntity.TP = 0;
                        viewmodel.TopMsgSuccess("投票成功!");
                    }
                }
                else
                {
                    viewmodel.TopMsgError($"投票失败:原因:{ret.Result},{ret.ErrorMsg}");
                    viewmodel.ProcessUserRetcode(ret);
                }


            }
            else
            {
                viewmodel.TopMsgError($"投票失败:原因:数据传送错误");
            }
        }

        #endregion

        #region 下载命令
        public DelegateCommand<SharesEntity> CmdDownload { get; }
        /// <summary>
        /// Nothing happens for a null entity. When the download completes, the callback reports it
        /// using the fileIndex set by DownloadAction, and a successful result updates DOWNLOADS
        /// from the returned DataObject text.
        /// </summary>
        void ExecuteCmdDownload(SharesEntity sharesEntity)
        {
            if (sharesEntity != null)
            {
                int fileIndex = 0;
                var download = DownloadAction(
                    this,
                    sharesEntity.ID,
                    sharesEntity.SHARE_NAME,
                    sharesEntity.SHARE_INFO,
                    sharesEntity.FUNCTION_DESCRIPTION,
                    TempFilesHelp.GetSearilizeEntitys(sharesEntity),
                    DownloadOrderBy,
                    out fileIndex,
                    new Action<RetCode>(retcode =>
                    {
                        if (retcode.Result == RetCode.Success)
                        {
                            sharesEntity.DOWNLOADS = Convert.ToInt32(retcode.DataObject.ToString());
                            
                            TopMsgSuccess($"{fileIndex}.下载成功!", 1);
                        }
                        else
                        {
                            TopMsgError($"{fileIndex}.下载失败原因:{retcode.Result},{retcode.ErrorMsg}!", 1);
                        }
                    }));
            }
        }
        /// <summary>
        /// -1 is the starting value of the download order used for zip files.
        /// </summary>
        public int DownloadOrderBy { get; internal set; } = -1;//文件下载顺序,一般都用于zip文件下载
        #endregion
        #region 审查项目信息
        public DelegateCommand<SharesEntity> CmdVertify { get; }
        /// <summary>
        /// The verdict has to be chosen first: a null IS_VALID_PASS stops with an error. Otherwise
        /// the chosen value and RET_MSG are sent together.
        /// </summary>
        void ExecuteCmdVertify(SharesEntity sharesEntity)
        {
            if (sharesEntity != null)
            {
                if (sharesEntity.IS_VALID_PASS.HasValue)
                {
                    var userInfo = BaseWindow.Instance.userInfo;
                    UserWebApi api = vUserWebApi.GetApi(userInfo);
                    var ret = api.Vertify(sharesEntity.ID, sharesEntity.IS_VALID_PASS.Value, sharesEntity.RET_MSG);

                    if (ret.Result == RetCode.Success)
                    {
                        TopMsgSuccess("消息通知成功!");
                    }
                    else
                    {
                        TopMsgError($"消息通知失败:原因:{ret.Result},{ret.ErrorMsg}!");
                        ProcessUserRetcode(ret);
                    }
                    return;
                }
                else
                {
                    TopMsgError("请先选定审核结果");
                    return;
                }
            }
            else
            {
                TopMsgError("信息传送失败");
            }
        }
        #endregion
        #region 审查通过

        public DelegateCommand<SharesEntity> CmdValidPass { get; }
        void ExecuteCmdValidPass(SharesEntity sharesEntity)
        {
            Vertify(sharesEntity, true, "你共享的模板已经通过审核");
        }
        #endregion
        #region 审查不通过
        public DelegateCommand<SharesEntity> CmdNotValidPass { get; }
        /// <summary>
        /// The rejection message is whatever AskVertifyErrorInfo returns, so the reviewer supplies
        /// the reason that is sent.
        /// </summary>
        void ExecuteCmdNotValidPass(SharesEntity sharesEntity)
        {
            Vertify(sharesEntity, false, AskVertifyErrorInfo());
        }

        #endregion

        /// <summary>
        /// Unlike ExecuteCmdVertify, this takes the verdict and message as arguments instead of
        /// reading them from the entity, and it does not check sharesEntity for null.
        /// </summary>
        void Vertify(SharesEntity sharesEntity, bool IsValid, string SendEmailContent)
        {
            var userInfo = BaseWindow.Instance.userInfo;
            UserWebApi api = vUserWebApi.GetApi(userInfo);
            var ret = api.Vertify(sharesEntity.ID, IsValid, SendEmailContent);
            if (ret.Result == RetCode.Success)
            {

                TopMsgSuccess("消息通知成功!");
            }
            else
            {
                TopMsgError($"消息通知失败:原因:{ret.Result},{ret.ErrorMsg}!");
                ProcessUserRetcode(ret);
            }
        }

        #region 制作模版
        public DelegateCommand CmdMakeTemplate { get; }

        /// <summary>
        /// Opens the request-a-template window, which asks someone to make a template that the
        /// store lacks.
        /// </summary>
        void ExecuteCmdMakeTemplate()
        {
            // 库房中没有需要的模板时，请人制作
            new Views.Yun.AskMeMakeTemplateWin().ShowD();
        }

        #endregion

        #endregion
    }

}
