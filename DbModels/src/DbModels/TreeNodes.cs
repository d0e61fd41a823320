/*
 * Models the trees a code-generation UI shows: database tables with their field lists, groupings
 * of tables by type, and a server-side directory tree of template files used for sync. TreeBase
 * supplies change notification for expansion, selection and check state. It also holds the parent
 * link (Base) and the child list that GetChildren, GetSuperTree and Delete walk. TableInfo finds
 * its database by climbing those Base links, and exposes its fields as child nodes through
 * ItemSource. ServiceFileinfo keeps its own Parent and Children links instead, and its static
 * helpers search, expand and sort that tree recursively. No link is made automatically: whoever
 * builds a tree must set both the parent reference and the entry in the parent's child collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using Convert = System.Convert;
using MessageBox = System.Windows.MessageBox;
using LYPUtils;
using SOLVARIAUtilsExtends;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RazorEngine;
using RazorEngine.Configuration;
using RazorEngine.Templating;
using GalveLor;
using GalveLor.Entity;
namespace DbModels
{
    /// <summary>
    /// 表单基类
    /// </summary>
    public class TableInfo : CanCheckTreeBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TableInfo(TableTypes tableTypes)
        {
            // The type is fixed by the caller, and IsDefault and IsView below are derived from it,
            // so a table built with any value other than Table or View reports IsDefault as false.
            TableTypes = tableTypes;
        }

        /// <summary>
        /// 表类型
        /// </summary>
        [DataGridEnum(HeaderName = "表类型", ElementStyle = "dgComboBoxCenter", EnumString = "0# |1#表|2#视图")]
        [Complation(CompletionFieldTypes.ENUM, Description = "表类型")]
        public TableTypes TableTypes { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        [DataGridText(HeaderName = "表名", ElementStyle = "dgText")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "表名")]
        public string TableName { get; set; }

        /// <summary>
        /// 字段数量
        /// </summary>
        [DataGridText(HeaderName = "总字段数量", ElementStyle = "dgTextCenter")]
        public int FiledCount
        {
            // A null field list counts as zero rather than throwing.
            get { return LisFields == null ? 0 : LisFields.Count; }
        }

        /// <summary>
        /// 已选中字段数量
        /// </summary>
        [DataGridText(HeaderName = "已选字段数量", ElementStyle = "dgTextCenter")]
        public int FiledSelectCount
        {
            // Counts fields whose IsChecked is true, so 5 fields with 2 ticked give 2. It is
            // recounted on each read and nothing here raises a change notification, so a view
            // shows a new count only when it reads the property again.
            get { return LisFields == null ? 0 : LisFields.Count(f => f.IsChecked); }
        }


        /// <summary>
        /// 编码
        /// </summary>
        [DataGridText(HeaderName = "编码", ElementStyle = "dgTextCenter")]
        public string Encoding { get; set; }

        /// <summary>
        /// 引擎
        /// </summary>
        [DataGridText(HeaderName = "引擎", ElementStyle = "dgTextCenter")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "引擎")]
        public string Engine { get; set; }

        /// <summary>
        /// 模式名
        /// </summary>
        [DataGridText(HeaderName = "模式名", ElementStyle = "dgText")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "模式名")]
        public string SchemaName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [DataGridText(HeaderName = "备注", ElementStyle = "dgText")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "表备注")]
        public string Remark { get; set; }


        /// <summary>
        /// 字段列表
        /// </summary>
        [Complation(CompletionFieldTypes.CLASS, Description = "字段列表")]
        public List<FieldInfo> LisFields { get; set; }

        #region 生成
        /// <summary>
        /// 所在的数据库
        /// </summary>
        [JsonIgnore]
        public DatabaseInfo DatabaseInfo
        {
            // GetSuperTree starts with this node and follows Base upward. It returns null when no
            // DatabaseInfo ancestor exists, for example before the table is attached to a database
            // node.
            get { return GetSuperTree<DatabaseInfo>(); }
        }

        /// <summary>
        /// 参与生成的表：表或视图，不是没有选表时的临时表
        /// </summary>
        [JsonIgnore]
        public bool IsDefault
        {
            // Only Table and View count; any other TableTypes value yields false.
            get { return TableTypes == TableTypes.Table || TableTypes == TableTypes.View; }
        }

        /// <summary>
        /// 是否视图
        /// </summary>
        [JsonIgnore]
        public bool IsView
        {
            get { return TableTypes == TableTypes.View; }
        }

        /// <summary>
        /// 所在数据库的名称
        /// </summary>
        [JsonIgnore]
        public string DbName
        {
            // Null when the table has no DatabaseInfo ancestor.
            get { return DatabaseInfo?.DbName; }
        }

        /// <summary>
        /// 是否选中生成
        /// </summary>
        [JsonIgnore]
        public bool IsSelect
        {
            get { return IsChecked; }
        }

        /// <summary>
        /// 方案中记录表的代码
        /// </summary>
        [JsonIgnore]
        public string TableGenCode
        {
            // DbName "shop" and TableName "orders" give "shop.orders". With no database ancestor,
            // the null name concatenates as empty, giving ".orders".
            get { return DbName + "." + TableName; }
        }

        /// <summary>
        /// 下级节点：字段
        /// </summary>
        [JsonIgnore]
        public override IEnumerable<CanCheckTreeBase> ItemSource
        {
            // A null field list yields a new empty list on each read, so callers can enumerate
            // without a null check. Anything added to that returned list is not kept.
            get { return LisFields ?? new List<FieldInfo>(); }
        }
        #endregion
    }

    /// <summary>
    /// 包含表或者试图的基类
    /// </summary>
    public class TableType : TreeBase
    {
        /// <summary>
        /// Type and display name are stored once and both properties are get-only, so a grouping
        /// cannot change its type after construction.
        /// </summary>
        public TableType(TableTypes tableTypes)
        {
            TableTypes = tableTypes;
            TableTypeName = tableTypes.ToName();
        }

        /// <summary>
        /// 表信息列表
        /// </summary>
        public ObservableCollection<TableInfo> ObsTables { get; set; } = new ObservableCollection<TableInfo>();

        /// <summary>
        /// 表类型
        /// </summary>
        public TableTypes TableTypes { get; }

        /// <summary>
        /// 表类型名称
        /// </summary>
        public string TableTypeName { get; }
    }

    /// <summary>
    /// Base for every tree node bound to the UI. Its notifying setters raise PropertyChanged on
    /// every assignment, even when the value is unchanged. The parent sits in Base and the children
    /// in the untyped Children list, and the caller must keep both sides consistent.
    /// </summary>
    public abstract class TreeBase : INotifyPropertyChanged, IExpandable
    {
        private bool _IsExpanded;
        private bool _IsSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void Raise(string name)
        {
            // The handler is copied to a local first, so a subscriber removed by another thread
            // between the null check and the call cannot cause a call through null.
            PropertyChangedEventHandler temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(name));
            }
        }

        [JsonIgnore]
        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                _IsExpanded = value;
                Raise("IsExpanded");
            }
        }


        [JsonIgnore]
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                Raise("IsSelected");
            }
        }

        /// <summary>
        /// 父节点
        /// </summary>
        [JsonIgnore]
        public TreeBase Base { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        [JsonIgnore]
        public IList Children { get; set; }

        /// <summary>
        /// 界面选中的节点
        /// </summary>
        [JsonIgnore]
        public bool Select
        {
            // An alias that reads and writes IsSelected, so setting it also raises the
            // "IsSelected" notification.
            get { return IsSelected; }
            set { IsSelected = value; }
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        [JsonIgnore]
        public virtual string PopName
        {
            // Falls back to ToString, which returns the type name unless a subclass overrides it.
            get { return ToString(); }
        }

        /// <summary>
        /// 子节点，all为true时含全部后代
        /// </summary>
        public IEnumerable<TreeBase> GetChildren(bool all = false)
        {
            // A node without a child list yields nothing.
            if (Children == null)
                yield break;
            // OfType skips entries that are not TreeBase, and their subtrees are never visited.
            foreach (var child in Children.OfType<TreeBase>())
            {
                yield return child;
                // With all true the walk is depth-first pre-order: each child is yielded before
                // its own descendants, for example A, then A's child A1, then B. Enumeration is
                // lazy, so nothing is read until the caller iterates.
                if (all)
                {
                    foreach (var sub in child.GetChildren(true))
                        yield return sub;
                }
            }
        }

        /// <summary>
        /// 自己或最近的T类型的上级节点
        /// </summary>
        public T GetSuperTree<T>() where T : class
        {
            // The search includes the node itself, so GetSuperTree<TreeBase>() returns this.
            // Otherwise it climbs Base until a match or the top, and returns null when there is no
            // match.
            var node = this;
            while (node != null && !(node is T))
                node = node.Base;
            return node as T;
        }

        /// <summary>
        /// 节点对应的路径，没有路径的节点为null
        /// </summary>
        public virtual string GetPath()
        {
            // Returns null here; subclasses override it to supply a path.
            return null;
        }

        /// <summary>
        /// 从父节点中移除
        /// </summary>
        public virtual void Delete()
        {
            // Removes the node from its parent's Children, doing nothing if there is no parent or
            // no list, then clears Base so later upward searches from this node stop at it.
            Base?.Children?.Remove(this);
            Base = null;
        }

        /// <summary>
        /// Sets this node's selection. When the node is a ServiceFileinfo, it also sets every
        /// ancestor reached through Parent (not Base) to the same value; other node types change
        /// only themselves.
        /// </summary>
        public void SetSelect(bool _IsSelect)
        {
            var currentNode = this;
            currentNode.IsSelected = _IsSelect;
            var fileNode = currentNode as ServiceFileinfo;
            while (fileNode != null && fileNode.Parent != null)
            {
                fileNode = fileNode.Parent;
                fileNode.IsSelected = _IsSelect;
            }
        }

        /// <summary>
        /// 能否允许保存时
        /// </summary>
        private bool _IsCanCheck = true;

        /// <summary>
        /// 能否允许保存时
        /// </summary>
        public bool IsCanCheck
        {
            // Starts true. Unlike IsChecked it has no JsonIgnore, so its value is written to and
            // read from JSON.
            get { return _IsCanCheck; }
            set
            {
                _IsCanCheck = value;
                Raise("IsCanCheck");
            }
        }


        /// <summary>
        /// 编辑状态
        /// </summary>
        private bool _IsChecked;

        /// <summary>
        /// 编辑状态
        /// </summary>
        [JsonIgnore]
        public bool IsChecked
        {
            // IsChecked carries JsonIgnore, so check state does not survive a JSON round trip and
            // reads false after deserialization.
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                Raise("IsChecked");
            }
        }
    }

    /// <summary>
    /// 服务端文件信息
    /// </summary>
    public class ServiceFileinfo : TreeBase
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public ServiceFileinfo()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ServiceFileinfo(ServiceFileinfo parent, string filename, bool isFile, int id)
        {
            // Only the Parent link is stored; the new node is not added to parent.Children, so the
            // caller must add it. Directories start with an empty child collection, while files
            // keep null Children, which the recursive helpers treat as a leaf.
            Id = id;
            Parent = parent;
            FileName = filename;
            IsFile = isFile;

            if (!isFile)
            {
                Children = new ObservableCollection<ServiceFileinfo>();
            }
        }

        #endregion


        #region 静态方法

        /// <summary>
        /// 获取根节点 此方法不建议使用
        /// </summary>
        public static ServiceFileinfo GetRoot()
        {
            // The root is a directory with Id 0, an empty child collection and a null FileName.
            var root = new ServiceFileinfo()
            {
                Id = 0,
                Parent = null,
                IsFile = false,
                IsChecked = false,
                IsCanCheck = true,
                Children = new ObservableCollection<ServiceFileinfo>()
            };

            return root;
        }
       
        #endregion

        #region 属性

        /// <summary>
        /// 子节点
        /// </summary>
        private ObservableCollection<ServiceFileinfo> children;

        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<ServiceFileinfo> Children
        {
            // This Children hides TreeBase.Children rather than overriding it. Code that treats
            // the node as a TreeBase, such as GetChildren and Delete, sees the separate base list
            // and not this collection. The setter raises no change notification.
            get { return children; }
            set { children = value; }
        }

        /// <summary>
        /// 父节点
        /// </summary>
        private ServiceFileinfo parent;
        
        /// <summary>
        /// 父节点
        /// </summary>
        public ServiceFileinfo Parent
        {
            // Parent is separate from TreeBase.Base; the helpers in this class and SetSelect
            // follow Parent.
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// 是否是文件
        /// </summary>
        private bool _IsFile;

        /// <summary>
        /// 是否是文件
        /// </summary>
        public bool IsFile
        {
            get { return _IsFile; }
            set { _IsFile = value; }
        }


        /// <summary>
        /// 创建实体和Mapping是否成功
        /// </summary>
        private bool _IsMap;

        /// <summary>
        /// 创建实体和Mapping是否成功
        /// </summary>
        public bool IsMap
        {
            get { return _IsMap; }
            set { _IsMap = value; }
        }


        /// <summary>
        /// 文件名
        /// </summary>
        
        private string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        private DateTime _LastModifyTime;

        public DateTime LastModifyTime
        {
            get { return _LastModifyTime; }
            set { _LastModifyTime = value; }
        }


        #endregion

        /// <summary>
        /// 通过Id获取对应的Dir
        /// </summary>
        public static ServiceFileinfo GetServiceDirById(ObservableCollection<ServiceFileinfo> obsServieFileinfos,
            int needSelectId)
        {
            // Depth-first pre-order search: each item is tested before its descendants and the
            // first match wins, so with duplicate Ids the earliest in that order is returned.
            // Returns null when no item matches.
            foreach (ServiceFileinfo item in obsServieFileinfos)
            {
                if (item.Id == needSelectId)
                {
                    return item;
                }
                if (item.Children != null)
                {
                    ServiceFileinfo temp = GetServiceDirById(item.Children, needSelectId);
                    if (temp != null)
                    {
                        return temp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 通过Filename获取对应的Dir
        /// </summary>
        public static ServiceFileinfo GetServiceDirByName(ObservableCollection<ServiceFileinfo> obsServieFileinfos,
            string filename)
        {
            foreach (ServiceFileinfo item in obsServieFileinfos)
            {
                // String equality here is ordinal and case-sensitive, so "Readme.txt" does not
                // match "readme.txt". The first match in pre-order wins, as in GetServiceDirById.
                if (item.FileName == filename)
                {
                    return item;
                }
                if (item.Children != null)
                {
                    ServiceFileinfo temp = GetServiceDirByName(item.Children, filename);
                    if (temp != null)
                    {
                        return temp;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// 用于排序
        /// </summary>
        public void Sort()
        {
            // Nodes with null Children, normally files, are left unchanged.
            if (this.Children != null)
            {
                var tempLis = Children.ToList();
                // These queries are deferred: folders is enumerated again for every Contains check
                // made by files, and again when ordered.
                var folders = from c in tempLis
                    where c.IsFile == false
                    select c.FileName;

                // Files are the children whose name matches no folder name, so a file named like a
                // sibling folder is not listed separately.
                var files = from c in tempLis
                    where !folders.Contains(c.FileName)
                    select c.FileName;

                // Folders come first, then files, each ordered by the default string comparer. For
                // example, folder "b", file "a.txt" and folder "a" sort to a, b, a.txt.
                var orderLis = folders.OrderBy(op => op).Concat(files.OrderBy(op => op));

                var result = new ObservableCollection<ServiceFileinfo>();

                foreach (var item in orderLis)
                {
                    // Each name is resolved with FirstOrDefault on the current children, so when
                    // several children share a name, every entry for it points to the first of
                    // them.
                    var res = (from c in Children where c.FileName == item select c).FirstOrDefault();
                    result.Add(res);
                    if (res != null)
                    {
                        if (!res.IsFile)
                        {
                            // Recursing into each directory orders the whole subtree, not just
                            // this level.
                            res.Sort();
                        }
                    }
                }
                // The collection is replaced rather than reordered in place, and the setter raises
                // no notification, so a view still bound to the old collection keeps the old
                // order.
                this.Children = result;
            }
        }


        private TemplatedirEntity _TemplateDir;

        /// <summary>
        /// Excluded from JSON, like TemplateFile below, so both are empty after deserialization and
        /// must be assigned again.
        /// </summary>
        [JsonIgnore]
        public TemplatedirEntity TemplateDir
        {
            get { return _TemplateDir; }
            set { _TemplateDir = value; }
        }

        private TemplatefilesEntity _TemplateFile;

        [JsonIgnore]
        public TemplatefilesEntity TemplateFile
        {
            get { return _TemplateFile; }
            set { _TemplateFile = value; }
        }

        /// <summary>
        /// 展示全部
        /// </summary>
        public static void ExpandAll(ObservableCollection<ServiceFileinfo> obsFileInfos, bool isExpanded,
            bool isExpandTop = false)
        {
            // Nodes with null or empty children are skipped and not descended into.
            foreach (ServiceFileinfo item in obsFileInfos)
            {
                if (item.Children == null || item.Children.Count == 0)
                {
                    continue;
                }
                // isExpandTop is passed unchanged to every level. When it is false no node at any
                // depth changes. When it is true, every node that has children gets IsExpanded
                // set, which raises a notification.
                if (isExpandTop)
                {
                    item.IsExpanded = isExpanded;
                }
                ExpandAll(item.Children, isExpanded, isExpandTop);
            }
        }

        /// <summary>
        /// 判读是否包含相同的md5
        /// </summary>
        public static bool ContainsMd5(ObservableCollection<ServiceFileinfo> obsServiceFileInfos, string md5)
        {
            // Compares md5 against the FileName of the given items only: descendants are not
            // searched, and the comparison is ordinal.
            return obsServiceFileInfos.Select(item => item.FileName).Contains(md5);
        }

        private int _Id;

        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        #region 云同步窗体使用的成员
        /// <summary>
        /// 是否是目录，即IsFile的反面
        /// </summary>
        public bool IsDir
        {
            // IsDir stores nothing of its own; setting it writes the inverse into IsFile, so the
            // two always disagree.
            get { return !IsFile; }
            set { IsFile = !value; }
        }

        /// <summary>
        /// 子节点，即Children（目录没有时建立）
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<ServiceFileinfo> ObsChild
        {
            get
            {
                // A directory gets an empty collection on first read. A file returns its Children
                // as they are, which is null unless assigned.
                if (Children == null && IsDir)
                {
                    Children = new ObservableCollection<ServiceFileinfo>();
                }
                return Children;
            }
        }

        /// <summary>
        /// 名称，即FileName
        /// </summary>
        public string Name
        {
            // Reads and writes FileName directly, so the two names always agree.
            get { return FileName; }
            set { FileName = value; }
        }

        /// <summary>
        /// 在服务上的标识：目录为d加Id，文件为f加Id
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 服务上的版本：目录为其Id，文件为其MD5
        /// </summary>
        public string VersionTag { get; set; }

        private string _Status;

        /// <summary>
        /// 同步状态（已发布、有更新、未下载、已下载）
        /// </summary>
        public string Status
        {
            get { return _Status; }
            set
            {
                // Of the sync members, only Status raises a change notification, so only a status
                // column bound to it refreshes on its own.
                _Status = value;
                Raise("Status");
            }
        }

        /// <summary>
        /// 本地所属目录在服务上的Id
        /// </summary>
        public int OwningId { get; set; }

        /// <summary>
        /// 服务上的上级目录Id
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 对应的本地文件
        /// </summary>
        [JsonIgnore]
        public TemplateInfos.FileInfomation fileInfomation { get; set; }

        /// <summary>
        /// 本地目录下文件的相对路径
        /// </summary>
        public HashSet<string> FuctionMd5 { get; set; }

        /// <summary>
        /// 访问路径
        /// </summary>
        public string UrlStr { get; set; }

        /// <summary>
        /// 上级目录
        /// </summary>
        public ServiceFileinfo ParentSdir()
        {
            // Follows Parent, not the base-class Base link.
            return Parent;
        }

        /// <summary>
        /// 自己和全部后代依次执行action
        /// </summary>
        public void SubTw(Action<ServiceFileinfo> action)
        {
            // Pre-order: the action runs on a node before any of its children.
            action(this);
            if (Children != null)
            {
                // Children are copied with ToList before the loop, so the action may add or remove
                // entries in the collection being walked. A child removed by an earlier sibling's
                // action is still visited, because the copy was taken first.
                foreach (var item in Children.ToList())
                {
                    item.SubTw(action);
                }
            }
        }
        #endregion
    }
}
