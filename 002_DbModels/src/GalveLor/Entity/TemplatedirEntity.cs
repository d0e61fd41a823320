using System.ComponentModel.DataAnnotations;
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
        [Required]
        public int TemplateDirPid { get => _TemplateDirPid; set => _TemplateDirPid = value; }
        [Required]
        [MaxLength(50)]
        public string DirName { get => _DirName; set => _DirName = value; }
    }
}
