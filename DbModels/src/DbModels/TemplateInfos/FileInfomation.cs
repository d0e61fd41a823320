/*
 * Represents a file or directory node in the checkable template tree, built from disk by Create
 * and RenderChildItems. SubFileInfomations is the same collection that the base tree sees as
 * Children. Most path members read FullPath, which the implicit string conversion also returns.
 * Bytes, ContentLength and Md5 read the disk on every access. DirectoryInfomation instances always
 * report the Directory type.
 */
using LmdFileTreeViewer;
using LYPUtils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 模板树中的文件
    /// </summary>
    public partial class FileInfomation : CanCheckTreeBase
    {
        /// <summary>
        /// Children refers to the same collection instance, so nodes added to SubFileInfomations
        /// appear in the base tree; replacing the collection needs Children reassigned, as
        /// ListFileInfomations does.
        /// </summary>
        public FileInfomation()
        {
            Children = SubFileInfomations;
        }

        /// <summary>
        /// 按磁盘上的文件或目录建立节点，目录连同它的子节点
        /// </summary>
        public static FileInfomation Create(string path, FileInfomation parent = null)
        {
            // Only an existing directory becomes a DirectoryInfomation; a path that does not exist
            // becomes a plain file node.
            var node = Directory.Exists(path) ? new DirectoryInfomation() : new FileInfomation();
            node.FullPath = path;
            // For example, "C:\t\a.cs" gives FileName "a.cs" and FilePath "C:\t".
            node.FileName = System.IO.Path.GetFileName(path);
            node.FilePath = System.IO.Path.GetDirectoryName(path);
            // Base is the parent link that ParentItem, Root and GetParentPathWithoutRoot follow.
            node.Base = parent;
            if (node.Type == LYPUtils.FileType.Directory)
                node.RenderChildItems(node, path);
            return node;
        }

        /// <summary>
        /// 按磁盘重新建立target的子节点：先目录后文件，各按名称排序
        /// </summary>
        public void RenderChildItems(FileInfomation target, string path)
        {
            // Clearing first lets repeated calls rebuild the children instead of appending
            // duplicates.
            target.SubFileInfomations.Clear();
            var dir = new DirectoryInfo(path);
            foreach (var sub in dir.GetDirectories().OrderBy(d => d.Name))
                target.SubFileInfomations.Add(Create(sub.FullName, target));
            foreach (var file in dir.GetFiles().OrderBy(f => f.Name))
                target.SubFileInfomations.Add(Create(file.FullName, target));
        }
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 文件所在目录
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 完整路径
        /// </summary>
        public string GetFullName
        {
            // FullPath wins; otherwise FilePath and FileName are combined, so a null FilePath with
            // FileName "a.cs" gives "a.cs".
            get { return FullPath ?? System.IO.Path.Combine(FilePath ?? string.Empty, FileName); }
        }

        /// <summary>
        /// 完整路径
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// 文件或目录
        /// </summary>
        public LYPUtils.FileType Type
        {
            // A DirectoryInfomation ignores the setter and always reports Directory.
            get { return this is DirectoryInfomation ? LYPUtils.FileType.Directory : _Type; }
            set { _Type = value; }
        }

        LYPUtils.FileType _Type;

        /// <summary>
        /// 所在目录的节点
        /// </summary>
        public FileInfomation ParentItem
        {
            // Null when Base is absent or is not a FileInfomation.
            get { return Base as FileInfomation; }
            set { Base = value; }
        }

        /// <summary>
        /// 子文件和子目录
        /// </summary>
        public ObservableCollection<FileInfomation> SubFileInfomations { get; set; } = new ObservableCollection<FileInfomation>();

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            // For example, a FullPath of "C:\t\a.cs" gives "a.cs" unless a name was set.
            get { return _Name ?? System.IO.Path.GetFileName(FullPath); }
            set { _Name = value; }
        }

        string _Name;

        /// <summary>
        /// 完整路径
        /// </summary>
        public string File
        {
            get { return FullPath; }
            set { FullPath = value; }
        }

        /// <summary>
        /// 扩展名
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// 是否有子节点
        /// </summary>
        public bool HasChildren
        {
            get { return SubFileInfomations.Count > 0; }
        }

        /// <summary>
        /// 所在目录：文件的父目录，目录自己
        /// </summary>
        public FileInfomation FindParentFolder()
        {
            // A file without a parent gives null.
            return Type == LYPUtils.FileType.File ? ParentItem : this;
        }

        /// <summary>
        /// 根节点
        /// </summary>
        public FileInfomation Root
        {
            // Recurses up the Base chain to the first node whose Base is not a FileInfomation.
            get { return Base is FileInfomation parent ? parent.Root : this; }
        }

        /// <summary>
        /// 勾选状态，即IsChecked
        /// </summary>
        public bool? CanCheck
        {
            get { return IsChecked; }
            // Only true checks the node; false and null both store false.
            set { IsChecked = value == true; }
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool FileExpanded
        {
            get { return IsExpanded; }
        }

        /// <summary>
        /// 展开或折叠
        /// </summary>
        public void ToggleExpand()
        {
            IsExpanded = !IsExpanded;
        }

        /// <summary>
        /// 编辑器中标识文件
        /// </summary>
        public string FilesId
        {
            get { return FullPath; }
        }

        /// <summary>
        /// 标识内容，即完整路径
        /// </summary>
        public string ContentId
        {
            get { return FullPath; }
        }

        /// <summary>
        /// 打开编辑时标记为需要保存
        /// </summary>
        public bool ToSave { get; set; }

        /// <summary>
        /// 编辑设置，决定用哪种编辑器打开
        /// </summary>
        public FileConfigBase FileConfig { get; set; }

        /// <summary>
        /// 路径
        /// </summary>
        public override string GetPath()
        {
            return FullPath;
        }

        /// <summary>
        /// 子节点，all为true时含全部后代
        /// </summary>
        public new IEnumerable<FileInfomation> GetChildren(bool all = false)
        {
            // Declared with new, so calls through a CanCheckTreeBase reference reach the base
            // method instead. Children that are not FileInfomation are filtered out.
            return base.GetChildren(all).OfType<FileInfomation>();
        }

        /// <summary>
        /// 所在目录下以FileName为名的路径：新建、改名、复制的目标
        /// </summary>
        public string appendPath
        {
            // Ignores FullPath. After FileName is renamed to "b.cs" with FilePath "C:\t", it gives
            // "C:\t\b.cs" while FullPath still names the old file.
            get { return System.IO.Path.Combine(FilePath ?? string.Empty, FileName ?? string.Empty); }
        }

        /// <summary>
        /// 目录的完整路径
        /// </summary>
        public string GetFullDirName()
        {
            return FullPath;
        }

        /// <summary>
        /// 文件名（新名称）
        /// </summary>
        public string GetFileName()
        {
            return FileName;
        }

        byte[] _Bytes;

        /// <summary>
        /// 文件内容，没有设置时读取磁盘上的文件
        /// </summary>
        public byte[] Bytes
        {
            // Without a set value, every read reloads the file; a missing file or a null FullPath
            // gives null.
            get { return _Bytes ?? (System.IO.File.Exists(FullPath) ? System.IO.File.ReadAllBytes(FullPath) : null); }
            set { _Bytes = value; }
        }

        /// <summary>
        /// 文件种类
        /// </summary>
        public FileTypeEnum FileType { get; set; }

        /// <summary>
        /// 完整路径
        /// </summary>
        public static implicit operator string(FileInfomation fileInfomation)
        {
            // A null node converts to null instead of throwing.
            return fileInfomation?.FullPath;
        }

        /// <summary>
        /// 从父节点的子节点中移除自己
        /// </summary>
        public void DeleteFile()
        {
            Delete();
        }

        #region 云同步和共享窗体使用的成员
        /// <summary>
        /// 是否是目录
        /// </summary>
        public bool IsDir
        {
            get { return Type == LYPUtils.FileType.Directory; }
            // Setting false makes the node a file, though a DirectoryInfomation still reports
            // Directory.
            set { Type = value ? LYPUtils.FileType.Directory : LYPUtils.FileType.File; }
        }

        /// <summary>
        /// 子文件和子目录，即SubFileInfomations
        /// </summary>
        public List<FileInfomation> ListFileInfomations
        {
            // Returns a new list on each read, so changing it does not alter the tree.
            get { return SubFileInfomations.ToList(); }
            // Children is re-pointed at the new collection so the base tree keeps showing these
            // nodes.
            set { SubFileInfomations = new ObservableCollection<FileInfomation>(value); Children = SubFileInfomations; }
        }

        /// <summary>
        /// 子节点（选择下载目录时）
        /// </summary>
        public List<FileInfomation> ChildNodes { get; set; }

        /// <summary>
        /// 模板的语言
        /// </summary>
        public string TemplateType { get; set; }

        /// <summary>
        /// 对文件的操作（＋为新增）
        /// </summary>
        public string FileOpereteType { get; set; }

        /// <summary>
        /// 上传时对应的云目录
        /// </summary>
        public GalveLor.Entity.TemplatedirEntity TemplatedirEntity { get; set; }

        /// <summary>
        /// 显示的大小
        /// </summary>
        public string FileSize { get; set; }

        /// <summary>
        /// 文件的字节数，目录为其下全部文件之和
        /// </summary>
        public long ContentLength
        {
            get
            {
                if (IsDir)
                    return Directory.Exists(FullPath) ? new DirectoryInfo(FullPath).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
                return System.IO.File.Exists(FullPath) ? new FileInfo(FullPath).Length : 0;
            }
        }

        /// <summary>
        /// 文件内容的MD5，目录为null
        /// </summary>
        public string Md5
        {
            // The hash is recomputed on every read.
            get { return IsDir || !System.IO.File.Exists(FullPath) ? null : GalveLor.RetTemplateList.FileMd5(FullPath); }
        }
        #endregion
    }
}
