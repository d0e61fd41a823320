/*
 * Maps one row of the templatedir table as a node in a directory tree linked through
 * TemplateDirPid. It adds JsonIgnore fields that tie the node to a local folder during cloud sync.
 * Name and ParentId write the same fields as DirName and TemplateDirPid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalveLor.Entity
{
    /// <summary>
    /// 模板
    /// </summary>
    [Table("templatedir")]
    public class TemplatedirEntity
    {
        int _Id;
        int _TemplateDirPid;
        string _DirName;
        [Required]
        [Key]
        public int Id { get => _Id; set => _Id = value; }
        /// <summary>
        /// Holds the Id of the parent directory row, so the rows form a tree; ParentId reads and
        /// writes this same field.
        /// </summary>
        [Required]
        public int TemplateDirPid { get => _TemplateDirPid; set => _TemplateDirPid = value; }
        /// <summary>
        /// The 50-character limit also covers values set through Name, since Name writes this
        /// property.
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string DirName { get => _DirName; set => _DirName = value; }

        #region 云同步窗体使用的名称和本地信息（不发送给服务）
        /// <summary>
        /// 目录名，即DirName
        /// </summary>
        [JsonIgnore]
        public string Name { get => DirName; set => DirName = value; }

        /// <summary>
        /// 上级目录Id，即TemplateDirPid
        /// </summary>
        [JsonIgnore]
        public int ParentId { get => TemplateDirPid; set => TemplateDirPid = value; }

        /// <summary>
        /// 对应的本地目录
        /// </summary>
        [JsonIgnore]
        public string Path { get; set; }

        /// <summary>
        /// 版本标记
        /// </summary>
        [JsonIgnore]
        public string VersionTag { get; set; }

        /// <summary>
        /// 建立时间
        /// </summary>
        [JsonIgnore]
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 本地目录下的文件和目录
        /// </summary>
        [JsonIgnore]
        public List<LocalFileinfo> ObsFileInfos { get; set; } = new List<LocalFileinfo>();

        /// <summary>
        /// 本地目录的路径
        /// </summary>
        public string GetPathString()
        {
            // Path is not filled in by this class, so this returns null until a caller assigns it.
            return Path;
        }
        #endregion
    }
}
