using System;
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
    }
}
