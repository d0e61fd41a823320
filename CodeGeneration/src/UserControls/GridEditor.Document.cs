/*
 * Lets a GridEditor act as a document in an AvalonDock layout. OpenFile stores the file in Tag,
 * loads its text and creates the LayoutDocument that Parent, IsActive and IsSelected then forward
 * to. Edits made after loading clear IsNotModified and raise LayoutEditorChanged. CreateFileConfig
 * builds a fresh config of the file's config type, and InitlizeEditor creates and opens an editor
 * in one step.
 */
using DbModels.TemplateInfos;
using LYPUtils;
using System;
using System.IO;
using Xceed.Wpf.AvalonDock.Layout;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// 编辑器作为停靠布局中的一个文档：打开的文件、保存状态
    /// </summary>
    public partial class GridEditor
    {
        /// <summary>
        /// 显示编辑器的文档标签
        /// </summary>
        public new LayoutDocument Parent { get; private set; }

        /// <summary>
        /// 编辑的文件
        /// </summary>
        public string Path
        {
            // Path is null until OpenFile has set Tag to a FileInfomation.
            get { return (Tag as FileInfomation)?.FullPath; }
        }

        /// <summary>
        /// 文件内容没有修改
        /// </summary>
        public bool IsNotModified { get; set; } = true;

        /// <summary>
        /// 编辑的内容改变
        /// </summary>
        public event EventHandler LayoutEditorChanged;

        /// <summary>
        /// IsActive and IsSelected read Parent, so they throw if used before OpenFile has run.
        /// </summary>
        public bool IsActive
        {
            get { return Parent.IsActive; }
            set { Parent.IsActive = value; }
        }

        public bool IsSelected
        {
            get { return Parent.IsSelected; }
            set { Parent.IsSelected = value; }
        }

        /// <summary>
        /// 打开文件：文件放在Tag中，内容读入模板编辑框，编辑器放进一个文档标签
        /// </summary>
        internal void OpenFile(FileInfomation file, FileConfigBase config)
        {
            Tag = file;
            // A zero or negative saved font size leaves the editor's current size unchanged.
            if (config != null && config.FontSize > 0)
                Txb_XmlString.FontSize = config.FontSize;
            // The text is loaded without raising TextChanged, and the handler is attached only
            // afterwards, so loading alone does not mark the file modified.
            SetTextNotRaiseTextChanged(File.ReadAllText(file.FullPath));
            // FilesId is included in ContentId so that each file's tab gets its own id.
            Parent = new LayoutDocument { Title = file.Name, ContentId = "FileInfomationEditor" + file.FilesId, Content = this };
            Txb_XmlString.TextChanged += (s, e) =>
            {
                IsNotModified = false;
                LayoutEditorChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        /// <summary>
        /// 文件的编辑设置：与文件原来的设置同类型，记下当前字号
        /// </summary>
        public FileConfigBase CreateFileConfig(FileInfomation file, int index)
        {
            // With no saved config a TemplateConfig is used. Otherwise a new instance of the same
            // type is built through its parameterless constructor, so its other settings start at
            // their defaults.
            var config = file.FileConfig == null ? new TemplateEngine.TemplateConfig() : (FileConfigBase)Activator.CreateInstance(file.FileConfig.GetType());
            // Only InTextLmd is carried over, and only when both the new and the old config are
            // LmdMap_Config_Class.
            if (config is LmdMap_Config_Class map && file.FileConfig is LmdMap_Config_Class old)
                map.InTextLmd = old.InTextLmd;
            // The current font size is stored so that OpenFile can restore it on the next open.
            config.FontSize = Txb_XmlString.FontSize;
            return config;
        }
    }

    /// <summary>
    /// 按文件的编辑设置打开编辑器
    /// </summary>
    public static class FileConfigExtends
    {
        /// <summary>
        /// getFile is called once, and OpenFile reads that file's text from disk.
        /// </summary>
        public static GridEditor InitlizeEditor(this FileConfigBase config, Func<FileInfomation> getFile)
        {
            var editor = new GridEditor();
            editor.OpenFile(getFile(), config);
            return editor;
        }
    }
}
