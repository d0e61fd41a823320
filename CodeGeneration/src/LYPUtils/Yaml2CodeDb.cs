/*
 * Checks, through the shared EntityDb instance, whether any template file has the given ContentId.
 */
using DbModels.TemplateInfos;
using System.Collections.Generic;
using System.Linq;

namespace LYPUtils
{
    /// <summary>
    /// 模板文件的标识
    /// </summary>
    public static class Yaml2CodeDb
    {
        public static EntityDbs EntityDb { get; } = new EntityDbs();

        public class EntityDbs
        {
            /// <summary>
            /// 过滤文字是否为某个文件的标识
            /// </summary>
            public bool CanBeCheck(IEnumerable<FileInfomation> files, string contentId)
            {
                // A null list gives false, and ContentId is compared with ordinal, case-sensitive
                // string equality.
                return files != null && files.Any(f => f.ContentId == contentId);
            }
        }
    }
}
