/*
 * Adds the members that a template-tree node needs during generation: result text and merge
 * settings, names derived from the path, and the tree walks used by batch generation. Of these
 * members only AdapterGUID is serialized; the rest, including ModelRefence, which returns the node
 * itself, are marked JsonIgnore.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 模板文件在生成中用到的成员：生成的结果、合并、输出位置、批量生成的模板树
    /// </summary>
    public partial class FileInfomation
    {
        #region 生成的结果
        /// <summary>
        /// 生成的内容
        /// </summary>
        [JsonIgnore]
        public string FileContent { get; set; }

        /// <summary>
        /// 是否生成的结果
        /// </summary>
        [JsonIgnore]
        public bool IsGenerate { get; set; }

        /// <summary>
        /// 是否模板本身
        /// </summary>
        [JsonIgnore]
        public bool IsTemplate { get; set; }

        /// <summary>
        /// 显示这个结果的编辑器，没有时为空
        /// </summary>
        [JsonIgnore]
        public System.Windows.UIElement CuttentEditor { get; set; }

        /// <summary>
        /// 要并入的内容
        /// </summary>
        [JsonIgnore]
        public string CombineContent { get; set; }

        /// <summary>
        /// 合并标记：内容并在含有它的行之后
        /// </summary>
        [JsonIgnore]
        public string CombineKey { get; set; }

        /// <summary>
        /// 合并服务
        /// </summary>
        [JsonIgnore]
        public CombineService CombineService { get; } = new CombineService();
        #endregion

        #region 文件与输出位置
        /// <summary>
        /// 显示的名称
        /// </summary>
        [JsonIgnore]
        public string ViewName
        {
            // Name already falls back to the file name of FullPath, so FileName is used only when
            // Name is unset and FullPath is null.
            get { return Name ?? FileName; }
        }

        /// <summary>
        /// 扩展名
        /// </summary>
        [JsonIgnore]
        public string Extension
        {
            // (string)this converts to FullPath. For example, "C:\t\a.cs" gives ".cs", and a null
            // path gives an empty string instead of null.
            get { return Path.GetExtension((string)this) ?? string.Empty; }
        }

        /// <summary>
        /// 不含扩展名的文件名
        /// </summary>
        [JsonIgnore]
        public string ShortName
        {
            // For example, "C:\t\a.cs" gives "a"; a null FullPath gives null.
            get { return Path.GetFileNameWithoutExtension((string)this); }
        }

        /// <summary>
        /// 所在目录的名称
        /// </summary>
        [JsonIgnore]
        public string ShortDirName
        {
            // For example, "C:\t\Api\a.cs" gives "Api"; a root path yields no directory, which
            // becomes an empty string.
            get { return Path.GetFileName(Path.GetDirectoryName((string)this) ?? string.Empty); }
        }

        /// <summary>
        /// 文件的数据：映射文件为读到的映射
        /// </summary>
        [JsonIgnore]
        public object CodeData
        {
            // When ReadMap returns null, an empty Map is returned, so callers never receive null.
            get { return MapHelper.ReadMap(this) ?? new Map(); }
        }

        /// <summary>
        /// 上一次输出时所用连接的标识
        /// </summary>
        public string AdapterGUID { get; set; }

        /// <summary>
        /// 输出目录
        /// </summary>
        [JsonIgnore]
        public string FileOuputDir
        {
            // Taken from FullPath rather than FilePath, so the two can differ if only FilePath was
            // changed.
            get { return Path.GetDirectoryName((string)this); }
        }

        /// <summary>
        /// 输出文件名
        /// </summary>
        [JsonIgnore]
        public string OuputFileName
        {
            get { return ViewName; }
        }
        #endregion

        #region 批量生成
        /// <summary>
        /// 这个模板要生成的表
        /// </summary>
        [JsonIgnore]
        public IEnumerable<TableInfo> Tables { get; set; } = new TableInfo[0];

        /// <summary>
        /// 模型本身
        /// </summary>
        [JsonIgnore]
        public FileInfomation ModelRefence
        {
            get { return this; }
        }

        /// <summary>
        /// 显示的名称
        /// </summary>
        [JsonIgnore]
        public string Header
        {
            get { return ViewName; }
        }

        /// <summary>
        /// 是否使用自己的连接
        /// </summary>
        [JsonIgnore]
        public bool IsCustomAdapterInfo
        {
            // True once AdapterInfo is assigned; clearing it makes the node use the batch
            // connection again.
            get { return AdapterInfo != null; }
        }

        /// <summary>
        /// 自己的连接，没有时用批量生成选择的连接
        /// </summary>
        [JsonIgnore]
        public AdapterInfo AdapterInfo { get; set; }

        /// <summary>
        /// 这个节点下的全部模板文件，文件本身为一项
        /// </summary>
        public List<FileInfomation> GetLeaf()
        {
            // A file returns only itself. A directory flattens its children recursively in tree
            // order, so an empty directory gives an empty list.
            if (Type == LYPUtils.FileType.File)
            {
                return new List<FileInfomation> { this };
            }
            return SubFileInfomations.SelectMany(f => f.GetLeaf()).ToList();
        }

        /// <summary>
        /// 所在目录相对树根的路径，如 根\Api\Models\a.cs 为 Api\Models
        /// </summary>
        public string GetParentPathWithoutRoot()
        {
            // Climbs from the parent and stops before the node with no parent, so the root's name
            // is never included; for a file directly under the root the result is "".
            var names = new List<string>();
            for (var parent = ParentItem; parent != null && parent.ParentItem != null; parent = parent.ParentItem)
            {
                // Inserting at the front keeps the names ordered from the top down.
                names.Insert(0, parent.Name ?? parent.FileName);
            }
            return Path.Combine(names.ToArray());
        }
        #endregion
    }
}
