using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DbModels.MainWinCls.Models;
using DbModels.NetWorks.Clients;
using GalveLor.Entity;
using GalveLor.RetModels;
using Yj;

namespace GalveLor.DbCls
{
    /// <summary>
    /// 从库房下载
    /// </summary>
    public static class DownloadFun
    {
        /// <summary>
        /// 下载库房项目到目录path下：服务计一次下载，取得项目的文件（压缩文件）解压到path下其相对目录。
        /// 下载的项目记入本地的下载记录。成功时ReturnObject为下载的项目（TotalDownload为新的下载次数）；其余参数为旧版本要刷新的本地信息，不用
        /// </summary>
        public static RetCode downloadImplementFun(SharesEntity[] sharesEntitys, string path, bool isShares, bool isEdit, bool isDate, bool isFiles,
            bool isCheckState, bool isStar, bool isTip, params enDbType[] refreshDbs)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new BusinessException("请选择下载到的目录");
            }
            foreach (var entity in sharesEntitys)
            {
                if (entity == null)
                {
                    throw new BusinessException("没有要下载的项目");
                }
                var count = YunStoreClient.Download(entity);
                if (!count.IsSuccess())
                {
                    return count;
                }
                var detail = DownloadClient.GetList(entity.Guid);
                if (!detail.IsSuccess())
                {
                    return detail;
                }
                foreach (var file in (List<TempTpl_Info_Entity>)detail.Data)
                {
                    var dir = Path.Combine(path, file.FilePath ?? "");
                    Directory.CreateDirectory(dir);
                    using (var zip = new ZipArchive(new MemoryStream(file.FileBytes)))
                    {
                        // ExtractToDirectory refuses entries that would land outside dir
                        zip.ExtractToDirectory(dir, true);
                    }
                }
                entity.TotalDownload = (int)count.Data;
                if (entity.IsOK())
                {
                    entity.saveOrUpdate();
                }
            }
            var ret = RetCodes.Success("下载成功");
            ret.ReturnObject = sharesEntitys;
            return ret;
        }
    }
}
