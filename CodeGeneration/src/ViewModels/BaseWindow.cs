/*
 * Single shared holder of cloud window state: the current user, the store's sort order and
 * language filter, and the navigation entries for the store and share windows. Each read of
 * projects fetches the whole store listing from vUserWebApi, page by page, using the current
 * OrderBy and Language.
 */
using System.Collections.Generic;
using System.Linq;
using CodeGeneration.Views.Yun;
using GalveLor;
using GalveLor.Api;
using GalveLor.Entity;
using GalveLor.RetModels;
using Nav;

namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// 云窗体共用的信息：当前用户、库房的项目、可以导航到的云窗体
    /// </summary>
    public class BaseWindow
    {
        /// <summary>
        /// 唯一实例
        /// </summary>
        public static BaseWindow Instance { get; } = new BaseWindow();

        /// <summary>
        /// 当前用户，即VipHelper.User
        /// </summary>
        public UserModel userInfo
        {
            get { return LYPrism.VipHelper.User; }
        }

        /// <summary>
        /// 库房中的全部项目（按当前的排序和语言，逐页向服务取得）
        /// </summary>
        public List<SharesEntity> projects
        {
            get
            {
                var list = new List<SharesEntity>();
                var api = vUserWebApi.GetApi(userInfo);
                // Pages start at 1 and the loop has no bound of its own; it ends only at one of
                // the stop checks below.
                for (int page = 1; ; page++)
                {
                    var ret = api.GetList(null, page, OrderBy, Language);
                    var store = ret.DataObject as RetStoreList;
                    // A failed call, a payload that is not a RetStoreList, or an empty page stops
                    // the loop, and pages already gathered are kept.
                    if (ret.Result != RetCode.Success || store == null || store.LisSharesEntitys.Count == 0)
                    {
                        break;
                    }
                    list.AddRange(store.LisSharesEntitys);
                    // The loop stops once the gathered count reaches TotalNum. For example, with
                    // 45 items in pages of 20, the counts after each page are 20, 40 and 45, so
                    // the loop ends after page 3.
                    if (list.Count >= store.TotalNum)
                    {
                        break;
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// 库房的排序：1下载最多，2评分最高，其它最新
        /// </summary>
        public int OrderBy { get; set; }

        /// <summary>
        /// 库房的语言，null为全部
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// 库房导航
        /// </summary>
        public static Navigation StoreNavigation { get; } = new Navigation { Title = "库房", WinType = typeof(YunStoreWin) };

        /// <summary>
        /// 共享（上传）导航
        /// </summary>
        public static Navigation SharedNavigation { get; } = new Navigation { Title = "共享", WinType = typeof(SharedYunWin) };

        /// <summary>
        /// 可以导航到的云窗体
        /// </summary>
        public static List<Navigation> Navigations { get; } = new List<Navigation> { StoreNavigation, SharedNavigation };
    }
}
