/*
 * Flattens a template tree into one observable list, with the root first followed by every node
 * GetChildren(true) returns. It also reports how many entries are files.
 */
using DbModels.TemplateInfos;
using System.Collections.ObjectModel;
using System.Linq;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 模板树的扩展
    /// </summary>
    public static class FileInfomationExtends
    {
        /// <summary>
        /// 树展开为列表：根节点在前，然后是全部后代；count为文件数
        /// </summary>
        public static ObservableCollection<FileInfomation> ToFileInfoList(this object root, out int count)
        {
            var list = new ObservableCollection<FileInfomation>();
            // An object that is not a FileInfomation gives an empty list and a count of 0.
            if (root is FileInfomation top)
            {
                list.Add(top);
                foreach (var item in top.GetChildren(true))
                    list.Add(item);
            }
            // The root counts too when it is a file. A folder root whose GetChildren(true) yields
            // two files and one folder gives four entries and a count of 2.
            count = list.Count(f => f.Type == LYPUtils.FileType.File);
            return list;
        }
    }
}
