using System.Collections.Generic;
using System.Linq;
using GalveLor.Entity;

namespace Ef
{
    /// <summary>
    /// 本地记录
    /// </summary>
    public static class PUtils
    {
        /// <summary>
        /// 下载过的库房项目
        /// </summary>
        public static DownloadRoot FindRootDir_HQ { get; } = new DownloadRoot();

        /// <summary>
        /// 下载记录的根
        /// </summary>
        public class DownloadRoot
        {
            /// <summary>
            /// 下载过的项目，每个一个节点
            /// </summary>
            public List<EfEntityBase> LoadChild()
            {
                return SharesDownloads.Load().Select(x => new EfEntityBase(x)).ToList();
            }
        }
    }
}
