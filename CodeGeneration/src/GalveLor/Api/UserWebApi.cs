using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeGeneration.Helps;
using DbModels.NetWorks.Clients;
using DbModels.NetWorks.Models.Yun;
using GalveLor.Entity;
using GalveLor.RetModels;

namespace GalveLor.Api
{
    /// <summary>
    /// 库房和共享的服务接口：经DbModels.NetWorks的客户端调用服务
    /// </summary>
    public class UserWebApi
    {
        /// <summary>
        /// 本次运行已经投过票的共享项目
        /// </summary>
        static readonly HashSet<int> votedIds = new HashSet<int>();

        public UserWebApi(UserModel user)
        {
            User = user;
        }

        /// <summary>
        /// 调用服务的用户
        /// </summary>
        public UserModel User { get; }

        /// <summary>
        /// 当前用户共享过的项目，DataObject为SharesEntity[]
        /// </summary>
        public RetCode GetAllFileDetail()
        {
            return YunSharedClient.YunGetHis();
        }

        /// <summary>
        /// 库房的一页，DataObject为RetStoreList
        /// </summary>
        public RetCode GetList(string searchText, int currentPage, int orderby, string language)
        {
            return YunStoreClient.GetList(searchText, currentPage, orderby, language);
        }

        /// <summary>
        /// 共享新项目：data为Serization的内容；DataObject为保存的SharesEntity
        /// </summary>
        public RetCode RepositeFileDetail(string shareName, string description, int ver1, int ver2, int ver3, string data)
        {
            return Upload(null, shareName, description, ver1, ver2, ver3, data);
        }

        /// <summary>
        /// 更新共享过的项目id
        /// </summary>
        public RetCode AddOrReplaceFileDetail(int id, string shareName, string description, int ver1, int ver2, int ver3, string data)
        {
            return Upload(id, shareName, description, ver1, ver2, ver3, data);
        }

        RetCode Upload(int? id, string shareName, string description, int ver1, int ver2, int ver3, string data)
        {
            var ser = Serization.Load(data);
            var zipFiles = ser.YunSharedModel?.ZipFiles ?? TempFilesHelp.BuildZipFs(ser.BindFiles);
            var sharedModels = zipFiles.Select(z => new SharedModel { FilePath = z.FilePath, FileName = z.ZipPath, Uid = z.Uid }).ToList();
            var language = ser.Language >= 0 && ser.Language < LanguagesHelp.Names.Count ? LanguagesHelp.Names[ser.Language] : null;
            return YunSharedClient.Upload(sharedModels, zipFiles, shareName, description, id.HasValue, language, id, ver1, ver2, ver3, ser.YunSharedModel?.DbSerialize);
        }

        /// <summary>
        /// 投票（点赞，即满分5星）；服务不能取消投票，同一项目本次运行只投一次
        /// </summary>
        public RetCode TP(int id)
        {
            if (votedIds.Contains(id))
            {
                return RetCodes.Error("已经投过票了，不能取消");
            }
            var ret = YunStoreClient.TouPiao(new SharesEntity { Id = id }, 5);
            if (ret.IsSuccess())
            {
                votedIds.Add(id);
            }
            return ret;
        }

        /// <summary>
        /// 审核：isValid为true时合法，false时敏感并通知上传者sendEmailContent
        /// </summary>
        public RetCode Vertify(int id, bool isValid, string sendEmailContent)
        {
            return YunStoreClient.Vertify(new SharesEntity { Id = id }, isValid, sendEmailContent);
        }
    }
}
