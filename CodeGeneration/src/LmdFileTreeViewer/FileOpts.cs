using DbModels;
using DbModels.TemplateInfos;
using System.Text;

namespace LmdFileTreeViewer
{
    /// <summary>
    /// 模板目录的文件操作
    /// </summary>
    public class FileOpts
    {
        public static FileOpts Default { get; } = new FileOpts();

        /// <summary>
        /// 按目录建立模板树
        /// </summary>
        public TreeBase GetTreebaseByPath(string path)
        {
            return FileInfomation.Create(path);
        }

        /// <summary>
        /// 新模板文件的默认内容
        /// </summary>
        public byte[] GetHulueceAssemberModelTemplateCode(string title)
        {
            return Encoding.UTF8.GetBytes($"@* {title} *@\r\n@Model.TableName\r\n");
        }
    }
}
