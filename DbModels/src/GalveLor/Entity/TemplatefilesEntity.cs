using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalveLor.Entity
{
    /// <summary>
    /// 模板实体
    /// </summary>
    [Table("templatefiles")]
    public class TemplatefilesEntity
    {
        /// <summary>
        /// 模板文件流
        /// </summary>
        [NotMapped]
        public byte[] FileByte { get; set; }
        /// <summary>
        /// 模板主键
        /// </summary>
        [Key, Required]
        public int Id { get; set; }
        /// <summary>
        /// 模板PID
        /// </summary>
        [Required]
        public int TemplatePid { get; set; }
        /// <summary>
        /// 模板文件名
        /// </summary>
        [Required, MaxLength(50)]
        public string FileName { get; set; }
        /// <summary>
        /// 文件效验码
        /// </summary>
        [Required, MaxLength(40)]
        public string FileMd5 { get; set; }
        /// <summary>
        /// 最后上传时间
        /// </summary>
        [Required]
        public DateTime LastUploadTime { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        [Required]
        public int FileSize { get; set; }

        #region 云同步窗体使用的名称和本地信息（不发送给服务）
        /// <summary>
        /// 文件效验码，即FileMd5
        /// </summary>
        [JsonIgnore]
        public string Hashs { get => FileMd5; set => FileMd5 = value; }

        /// <summary>
        /// 是文件（不是目录）
        /// </summary>
        [JsonIgnore]
        public bool IsFile { get; set; } = true;

        /// <summary>
        /// 相对模板根目录的路径
        /// </summary>
        [JsonIgnore]
        public string RelativePath { get; set; }

        /// <summary>
        /// 版本标记
        /// </summary>
        [JsonIgnore]
        public string VersionTag { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [JsonIgnore]
        public int VersionId { get; set; }
        #endregion
    }
}
