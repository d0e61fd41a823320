/*
 * Serves as both a display entry for a template file and one item of a batch generation run. The
 * display constructor fills the name and tooltip from a FileInfomation. The batch constructor
 * records an owner and a flag, and FilePath, OutDir, Adapter and TablesList are then set before
 * calling Generate. Generate resolves the tables through GetTables, runs the template once per
 * table against one shared data context, and writes one file per table into OutDir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DbModels.TemplateInfos;
using LYPUtils.Common;
using System.Windows;
using Newtonsoft.Json;
namespace DbModels.MainWinCls
{
    /// <summary>
    /// A display item for an output file; the FileInfomation is excluded from JSON output.
    /// </summary>
    public class PlOutFileInfo : BindBase
    {
        private FileInfomation _fileInfomation;
        private string _showName;
        private string _ShowTootip;
        private string outRelationPath;

        public PlOutFileInfo()
        {

        }

        /// <summary>
        /// Shows the file by its name, with the full path as tooltip.
        /// </summary>
        public PlOutFileInfo(FileInfomation fileInfomation)
        {
            FileInfomation = fileInfomation;
            // FileInfomation must be assigned first, because InitShowTooltip reads it through the
            // property.
            ShowName = fileInfomation.FileName;
            InitShowTooltip();
        }

        private void InitShowTooltip()
        {
            ShowTootip = FileInfomation.GetFullName;
        }

        [JsonIgnore]
        public FileInfomation FileInfomation
        {
            get { return _fileInfomation; }
            set { _fileInfomation = value; }
        }

        /// <summary>
        /// The setters assign fields directly and raise no change notification, so bound UI does
        /// not refresh on its own.
        /// </summary>
        public string ShowName
        {
            get { return _showName; }
            set { _showName = value; }
        }

        public string ShowTootip
        {
            get { return _ShowTootip; }
            set { _ShowTootip = value; }
        }

        public string OutRelationPath
        {
            get { return outRelationPath; }
            set { outRelationPath = value; }
        }

        #region 批量生成
        /// <summary>
        /// 批量生成的一项：所属的输出计划，模板是否使用自己的连接
        /// </summary>
        public PlOutFileInfo(object owner, bool isCustomAdapterInfo)
        {
            // This constructor leaves FileInfomation null, so FilePath must be assigned directly
            // for Generate to find a template.
            Owner = owner;
            IsPlOut = isCustomAdapterInfo;
        }

        /// <summary>
        /// 所属的输出计划
        /// </summary>
        [JsonIgnore]
        public object Owner { get; }

        /// <summary>
        /// 序号，从1开始
        /// </summary>
        public int FileIndex { get; set; }

        /// <summary>
        /// 指定的表，没有时用连接中选中的表
        /// </summary>
        [JsonIgnore]
        public List<TableInfo> TablesList { get; set; }

        /// <summary>
        /// 连接
        /// </summary>
        [JsonIgnore]
        public AdapterInfo Adapter { get; set; }

        /// <summary>
        /// 输出目录
        /// </summary>
        public string OutDir { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        string _FilePath;
        /// <summary>
        /// 模板文件
        /// </summary>
        public string FilePath
        {
            // An explicitly set path wins; otherwise the full name of FileInfomation is used, and
            // the result is null when neither exists.
            get { return _FilePath ?? FileInfomation?.GetFullName; }
            set { _FilePath = value; }
        }

        /// <summary>
        /// 模板文件的扩展名
        /// </summary>
        [JsonIgnore]
        public string OutFileExt
        {
            // Null is mapped to an empty string so the property yields "" rather than null; for
            // "T\\Entity.cs" it yields ".cs".
            get { return Path.GetExtension(FilePath ?? string.Empty); }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string FileDescription { get; set; }

        /// <summary>
        /// 模板所在的顶层目录
        /// </summary>
        [JsonIgnore]
        public string TopProject
        {
            // Takes the first segment before the platform separator; on Windows "Proj\\Sub\\a.tt"
            // gives "Proj", and a path without a separator comes back whole.
            get { return string.IsNullOrEmpty(OutRelationPath) ? string.Empty : OutRelationPath.Split(Path.DirectorySeparatorChar)[0]; }
        }

        /// <summary>
        /// 输出C#文件
        /// </summary>
        [JsonIgnore]
        public bool IsCs
        {
            // The comparison is ordinal and case-sensitive, so ".CS" does not count.
            get { return OutFileExt == ".cs"; }
        }

        /// <summary>
        /// 模板使用自己的连接
        /// </summary>
        public bool IsPlOut { get; set; }

        /// <summary>
        /// 要生成的表：指定的表，或连接中选中的表
        /// </summary>
        public List<TableInfo> GetTables()
        {
            // An assigned TablesList is used even when empty. Only a null list falls back to the
            // adapter's checked tables, and a null adapter gives an empty list.
            return TablesList ?? Adapter?.Tables.Where(t => t.IsChecked).ToList() ?? new List<TableInfo>();
        }

        /// <summary>
        /// 为每个表生成一个文件，写在输出目录下；文件名为模板定义的输出文件名（默认表名）加后缀（默认模板的扩展名）。
        /// 返回写出的文件，出错的表交给 onError
        /// </summary>
        public List<string> Generate(Action<TableInfo, string> onFile, Action<TableInfo, Exception> onError)
        {
            var files = new List<string>();
            // onError is invoked directly and receives a null table here, so callers must pass a
            // handler that accepts both.
            if (string.IsNullOrEmpty(OutDir))
            {
                onError(null, new Applications.ExceptionForTool("输出目录未设置！"));
                return files;
            }
            var templateInfo = new TemplateInfo { TemplateFile = FilePath };
            // One data context serves every table and is disposed after the loop.
            using (var dataContext = templateInfo.CreateDataContext())
            {
                foreach (var table in GetTables())
                {
                    try
                    {
                        // The template is read inside the try, so a read failure is reported for
                        // each table instead of ending the run.
                        templateInfo.TempateContent = System.IO.File.ReadAllText(FilePath);
                        var model = new GenerateModel(table, Adapter);
                        var result = FastTemplateFactory.Exec(templateInfo, true, dataContext, model);
                        // The name falls back to the table name and the suffix to the template's
                        // extension, e.g. table "User" with a .cs template gives OutDir\\User.cs.
                        var file = Path.Combine(OutDir, (model.Config.OutFileName ?? table.TableName) + (model.Config.OutFileSuffix ?? OutFileExt));
                        Directory.CreateDirectory(OutDir);
                        // An existing file is overwritten, and a null result produces an empty
                        // file.
                        System.IO.File.WriteAllText(file, result ?? string.Empty);
                        files.Add(file);
                        onFile?.Invoke(table, file);
                    }
                    catch (Exception ex)
                    {
                        // The failed table's file is not added to the result, and the loop
                        // continues with the next table.
                        onError(table, ex);
                    }
                }
            }
            return files;
        }
        #endregion
    }
}
