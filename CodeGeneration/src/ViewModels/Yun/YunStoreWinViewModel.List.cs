/*
 * Loads the store list page by page and downloads shares through a download window. LoadList pages
 * locally through searchResult when a search has set it; otherwise it asks the service for
 * CurrentPage with the chosen order and language. Changes to language or order, and returning by
 * navigation, all go through Reload, which clears the search and goes back to page one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CodeGeneration.Views.Yun;
using GalveLor.Api;
using GalveLor.DbCls;
using GalveLor.Entity;
using GalveLor.RetModels;
using LYPUtils;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// 库房窗体：列表、分页、排序和下载
    /// </summary>
    partial class YunStoreWinViewModel
    {
        /// <summary>
        /// 搜索的结果，分页时在其中翻页；null时向服务取得每一页
        /// </summary>
        List<SharesEntity> searchResult;

        /// <summary>
        /// 本次运行的下载次序
        /// </summary>
        static int downloadIndex;

        /// <summary>
        /// 排序：1下载最多，2评分最高，其它最新
        /// </summary>
        public int OrderBy { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public int PageCount
        {
            // Ceiling division with at least one page: 25 items at 10 a page gives (25+9)/10 = 3,
            // and 0 items still gives 1.
            get { return Math.Max(1, (TotalNum + PageSize - 1) / PageSize); }
        }

        /// <summary>
        /// 取得当前页：搜索后在搜索结果中，否则向服务取得
        /// </summary>
        void LoadList()
        {
            if (searchResult != null)
            {
                TotalNum = searchResult.Count;
                // For example, page 2 with PageSize 10 skips 10 results and takes up to 10.
                ObsList = new ObservableCollection<SharesEntity>(searchResult.Skip((CurrentPage - 1) * PageSize).Take(PageSize));
                return;
            }
            BaseWindow.Instance.OrderBy = OrderBy;
            BaseWindow.Instance.Language = SelectedLanguage;
            var ret = vUserWebApi.GetApi(User).GetList(null, CurrentPage, OrderBy, SelectedLanguage);
            var store = ret.DataObject as RetStoreList;
            if (ret.Result == RetCode.Success && store != null)
            {
                ListTitle = "库房";
                TotalNum = store.TotalNum;
                // The service's page size replaces the local one, so PageCount and later local
                // paging follow it.
                PageSize = store.PageSize;
                ObsList = new ObservableCollection<SharesEntity>(store.LisSharesEntitys);
            }
            else
            {
                // On failure the list is emptied rather than left showing the old page.
                ObsList = new ObservableCollection<SharesEntity>();
                TopMsgError($"取得列表失败:原因:{ret.Result},{ret.ErrorMsg}");
                ProcessUserRetcode(ret);
            }
        }

        void OnCurrentPageChanged()
        {
            if (CurrentPage < 1)
            {
                // Only pages of 1 or more reach LoadList; a lower page is replaced by 1, and
                // nothing is loaded in this call.
                CurrentPage = 1;
                return;
            }
            LoadList();
        }

        void OnSelectedLanguageChanged()
        {
            Reload();
        }

        void OnOrderByChanged()
        {
            Reload();
        }

        /// <summary>
        /// 去掉搜索结果，从第一页重新取得
        /// </summary>
        void Reload()
        {
            searchResult = null;
            // On page 1 the list is loaded directly; otherwise the page is set to 1, and this
            // method loads nothing itself.
            if (CurrentPage == 1)
                LoadList();
            else
                CurrentPage = 1;
        }

        /// <summary>
        /// 从共享窗体回来后重新取得
        /// </summary>
        public override void OnNavigated()
        {
            Reload();
        }

        /// <summary>
        /// 下载窗体下载项目；关闭后callback得到结果，成功时DataObject为新的下载次数
        /// </summary>
        RetCode DownloadAction(BindCanNitoficationBusyWinViewModelBase viewmodel, int id, string shareName, string shareInfo, string functionDescription,
            string searilizeEntitys, int downloadOrderBy, out int fileIndex, Action<RetCode> callback)
        {
            // A negative downloadOrderBy takes the next number from the static counter shared by
            // all instances, so -1 on the first download gives 1. A value of 0 or more is used as
            // given.
            fileIndex = downloadOrderBy < 0 ? ++downloadIndex : downloadOrderBy;
            viewmodel.TopMsgNotices($"{fileIndex}.下载{shareName}...", Direction.Left);
            mGlobData.BindFilesSerize = searilizeEntitys;
            var win = new DownloadByStroeWin();
            win.ShowD();
            // A window closed without a result counts as an error.
            var ret = win.ViewModels.DownloadRet ?? RetCodes.Error("没有下载");
            var downloaded = (ret.ReturnObject as SharesEntity[])?.FirstOrDefault(e => e.Id == id);
            // A success is replaced by a new success result, and a failure passes on unchanged.
            var result = ret.IsSuccess() ? RetCodes.Success("下载成功") : ret;
            if (ret.IsSuccess())
            {
                // Reports the download count of the returned entry whose Id matches, or 0 when
                // there is none.
                result.DataObject = downloaded?.TotalDownload ?? 0;
            }
            callback?.Invoke(result);
            return result;
        }

        /// <summary>
        /// 审核不通过的原因，通知上传者
        /// </summary>
        string AskVertifyErrorInfo()
        {
            var win = new VertifyErrorInfoWin();
            win.ShowD();
            return ((VertifyErrorInfoWinViewModel)win.DataContext).Text;
        }
    }
}
