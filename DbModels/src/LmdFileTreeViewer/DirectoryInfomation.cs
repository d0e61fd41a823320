using DbModels.TemplateInfos;

namespace LmdFileTreeViewer
{
    /// <summary>
    /// 模板树中的目录
    /// </summary>
    public class DirectoryInfomation : FileInfomation
    {
    }
}
