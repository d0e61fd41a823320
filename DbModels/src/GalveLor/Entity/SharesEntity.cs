/*
 * Holds one shared project record for JSON exchange: upload details, per-rating counts, download
 * total and version, plus local state for the store and download-record windows. The upper-case
 * names and several others are JsonIgnore aliases over the same backing fields, so a window can
 * set SHARE_NAME or DOWNLOADS while the JSON carries only ProjectName and TotalDownload. InitStar
 * turns the five rating counts into Star. saveOrUpdate replaces this record by Id in the list that
 * SharesDownloads loads and saves. SharesEntityIdEquality lets collections treat records with the
 * same Id as one.
 */
using LYPUtils.Common;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalveLor.Entity
{
    /// <summary>
    /// FileId, CheckboxState and Parentnodeid carry no JsonIgnore, so unlike the other local fields
    /// they are serialized along with the base properties.
    /// </summary>
    public class SharesEntity : BindBase
    {
        string _UserName;
        bool _IsVertify;

        /// <summary>
        /// NotMapped keeps UserName and IsVertify out of the Entity Framework model, but without
        /// JsonIgnore they are still written to JSON.
        /// </summary>
        [NotMapped]
        public string UserName { get => _UserName; set => _UserName = value; }
        [NotMapped]
        public bool IsVertify { get => _IsVertify; set => _IsVertify = value; }

        int _Id;
        int _UserId;
        string _UploadMac;
        /// <summary>
        /// _FilesSerize backs FilesSerize and FILE_CONTENT, and is the value GetFilterValue returns
        /// for SHARE_FILEMD5.
        /// </summary>
        string _FilesSerize;
        DateTime _UploadTime;
        string _ProjectName;
        /// <summary>
        /// _Description is the single field behind Description, DESCRIPTION, SHARE_INFO and
        /// FUNCTION_DESCRIPTION, so setting any of the four overwrites the others.
        /// </summary>
        string _Description;
        /// <summary>
        /// Star is kept separately from the per-rating counts Star1 to Star5; InitStar derives it
        /// from them.
        /// </summary>
        double _Star;
        int _Star1;
        int _Star2;
        int _Star3;
        int _Star4;
        int _Star5;
        int _Size;
        string _Language;
        int _TotalDownload;
        string _Ver;
        string _Guid;
        string _JianRon;

        #region 库房窗体使用的名称和本地状态
        /// <summary>
        /// 主键，即Id
        /// </summary>
        [JsonIgnore]
        public int ID { get => Id; set => Id = value; }

        /// <summary>
        /// 项目名，即ProjectName
        /// </summary>
        [JsonIgnore]
        public string SHARE_NAME { get => ProjectName; set => ProjectName = value; }

        /// <summary>
        /// 说明，即Description
        /// </summary>
        [JsonIgnore]
        public string DESCRIPTION { get => Description; set => Description = value; }

        /// <summary>
        /// 共享信息，即Description
        /// </summary>
        [JsonIgnore]
        public string SHARE_INFO { get => Description; set => Description = value; }

        /// <summary>
        /// 功能说明，即Description
        /// </summary>
        [JsonIgnore]
        public string FUNCTION_DESCRIPTION { get => Description; set => Description = value; }

        /// <summary>
        /// 文件清单，即FilesSerize
        /// </summary>
        [JsonIgnore]
        public string FILE_CONTENT { get => FilesSerize; set => FilesSerize = value; }

        /// <summary>
        /// 版本，即Ver
        /// </summary>
        [JsonIgnore]
        public string SHARE_VERSION { get => Ver; set => Ver = value; }

        /// <summary>
        /// 上传时间，即UploadTime
        /// </summary>
        [JsonIgnore]
        public DateTime UPLOAD_DATE { get => UploadTime; set => UploadTime = value; }

        /// <summary>
        /// 下载次数，即TotalDownload
        /// </summary>
        [JsonIgnore]
        public int DOWNLOADS { get => TotalDownload; set => TotalDownload = value; }

        /// <summary>
        /// 本次是否已投票：0为已投票，null为未投票
        /// </summary>
        [JsonIgnore]
        public int? TP { get; set; }

        /// <summary>
        /// 审核结果：true为合法，false为敏感，null为未选
        /// </summary>
        [JsonIgnore]
        public bool? IS_VALID_PASS { get; set; }

        /// <summary>
        /// 审核结果通知上传者的内容
        /// </summary>
        [JsonIgnore]
        public string RET_MSG { get; set; }

        /// <summary>
        /// 服务上文件的Id，0为整个项目
        /// </summary>
        public int FileId { get; set; }

        /// <summary>
        /// 本地下载记录的勾选状态
        /// </summary>
        public bool CheckboxState { get; set; }

        /// <summary>
        /// 本地下载记录的上级
        /// </summary>
        public int Parentnodeid { get; set; }

        /// <summary>
        /// 本地下载记录是否已删除
        /// </summary>
        [JsonIgnore]
        public bool? IsDel { get; set; }

        /// <summary>
        /// 是服务上的项目（可保存下载记录）
        /// </summary>
        public bool IsOK()
        {
            // Both parts must hold: an Id of 0 or below, or a null or empty Guid, makes this
            // return false.
            return Id > 0 && !string.IsNullOrEmpty(Guid);
        }

        /// <summary>
        /// 保存到本地的下载记录（同Id的替换）
        /// </summary>
        public void saveOrUpdate()
        {
            var list = SharesDownloads.Load();
            // Every entry with this Id is removed before this one is added, so a repeat save
            // replaces the old record instead of adding a second one, and the record moves to the
            // end of the list.
            list.RemoveAll(x => x.Id == Id);
            list.Add(this);
            SharesDownloads.Save(list);
        }

        /// <summary>
        /// 按Id比较
        /// </summary>
        public class SharesEntityIdEquality : IEqualityComparer<SharesEntity>
        {
            public bool Equals(SharesEntity x, SharesEntity y)
            {
                // The null-conditional reads make two nulls equal and a null unequal to any
                // record, even one with Id 0, because a null int? never equals 0.
                return x?.Id == y?.Id;
            }

            public int GetHashCode(SharesEntity obj)
            {
                // The hash is the Id itself, which matches Equals, so records with equal Ids fall
                // in the same bucket.
                return obj.Id;
            }
        }

        /// <summary>
        /// 按搜索的字段（SHARE_NAME、FUNCTION_DESCRIPTION、SHARE_INFO、SHARE_FILEMD5）取值
        /// </summary>
        public string GetFilterValue(string filter)
        {
            // Matching is exact and case-sensitive; any other value, including null,
            // FUNCTION_DESCRIPTION and SHARE_INFO, returns Description.
            switch (filter)
            {
                case "SHARE_NAME": return ProjectName;
                case "SHARE_FILEMD5": return FilesSerize;
                default: return Description;
            }
        }
        #endregion

        /// <summary>
        /// Sets Star to the average rating from the counts Star1 to Star5, or 0 with no rating.
        /// </summary>
        public void InitStar()
        {
            int count = Star1 + Star2 + Star3 + Star4 + Star5;
            // Example: Star1 = 1 and Star5 = 3 give count 4 and (1 + 15) / 4 = 4.0. The 2.0 to 5.0
            // factors make the division floating-point, so a sum of 10 over 3 ratings gives 3.33,
            // not 3. A zero count returns 0 directly instead of dividing 0.0 by 0, which would
            // give NaN.
            Star = count == 0 ? 0 : (Star1 + 2.0 * Star2 + 3.0 * Star3 + 4.0 * Star4 + 5.0 * Star5) / count;
        }

        /// <summary>
        /// Id is shared with the ID alias and is the key used by IsOK, saveOrUpdate and
        /// SharesEntityIdEquality.
        /// </summary>
        public int Id { get => _Id; set => _Id = value; }
        public int UserId { get => _UserId; set => _UserId = value; }
        public string UploadMac { get => _UploadMac; set => _UploadMac = value; }
        public string FilesSerize { get => _FilesSerize; set => _FilesSerize = value; }
        public DateTime UploadTime { get => _UploadTime; set => _UploadTime = value; }
        public string ProjectName { get => _ProjectName; set => _ProjectName = value; }
        public string Description { get => _Description; set => _Description = value; }
        /// <summary>
        /// Star has a plain setter, so it does not follow later changes to Star1 through Star5
        /// until InitStar runs again.
        /// </summary>
        public double Star { get => _Star; set => _Star = value; }
        public int Star1 { get => _Star1; set => _Star1 = value; }
        public int Star2 { get => _Star2; set => _Star2 = value; }
        public int Star3 { get => _Star3; set => _Star3 = value; }
        public int Star4 { get => _Star4; set => _Star4 = value; }
        public int Star5 { get => _Star5; set => _Star5 = value; }
        public int Size { get => _Size; set => _Size = value; }
        public string Language { get => _Language; set => _Language = value; }
        public int TotalDownload { get => _TotalDownload; set => _TotalDownload = value; }
        public string Ver { get => _Ver; set => _Ver = value; }
        public string Guid { get => _Guid; set => _Guid = value; }
        public string JianRon { get => _JianRon; set => _JianRon = value; }
    }
}
