using Prism.Events;

namespace CodeGeneration.ViewModels.Maps
{
    /// <summary>
    /// 模板目录中的文件已修改（参数为修改的 FileInfomation）
    /// </summary>
    public class UpdateTempateSetsEvent : PubSubEvent<object[]>
    {
    }
}
