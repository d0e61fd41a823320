/*
 * Holds the top-level list of cloud folder and file entries returned by a folder listing.
 */
using System.Collections.Generic;
using DbModels;

namespace SaveData.Yun
{
    /// <summary>
    /// 云目录列表的返回：顶层节点（其下为全部云目录和文件）
    /// </summary>
    public class ServiceFileConfs
    {
        public List<ServiceFileinfo> ServicefileinfosEntity { get; set; }
    }
}
