/*
 * Holds one template: its file and folder, its content, and its results, one per table. Results
 * are added, removed and cleared under a lock on the result list. CreateTemplateInfo copies the
 * template settings into a fresh instance with no results, and InitStatusParam records each
 * table's output together with the last model used.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 模板信息
    /// </summary>
    public class TemplateInfo
    {
        /// <summary>
        /// 模板所在目录
        /// </summary>
        public string TempPath { get; set; }

        /// <summary>
        /// Backing field; CreateTemplateInfo assigns it directly so the copy keeps the TempPath it
        /// was given.
        /// </summary>
        string _TemplateFile;
        /// <summary>
        /// 模板文件，设置时模板所在目录随之设置
        /// </summary>
        public string TemplateFile
        {
            get { return _TemplateFile; }
            set
            {
                _TemplateFile = value;
                // A null or empty value clears the file but leaves TempPath as it was.
                if (!string.IsNullOrEmpty(value))
                {
                    // GetFullPath resolves relative names against the current directory; for
                    // example, "tpl\a.txt" gives "<current dir>\tpl".
                    TempPath = Path.GetDirectoryName(Path.GetFullPath(value));
                }
            }
        }

        /// <summary>
        /// 显示方式：生成器或只显示结果
        /// </summary>
        public ShowType ShowType { get; set; } = ShowType.Generaror;

        /// <summary>
        /// 模板内容
        /// </summary>
        public string TempateContent { get; set; }

        /// <summary>
        /// 有模板内容时才能生成
        /// </summary>
        public bool CanRun
        {
            // Whitespace-only content counts as empty.
            get { return !string.IsNullOrWhiteSpace(TempateContent); }
        }

        /// <summary>
        /// 生成的结果，每个表一项
        /// </summary>
        public List<FileInfomation> FileInfomation { get; } = new List<FileInfomation>();

        /// <summary>
        /// 编辑器字体大小，结果沿用
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// 没有选中表时临时表的名称
        /// </summary>
        public string DefauleTableName { get; set; } = "Test";

        /// <summary>
        /// 最后一次生成用的模型
        /// </summary>
        public GenerateModel GenerateModel { get; set; }

        /// <summary>
        /// 最后一次生成时模板定义的输出配置
        /// </summary>
        public Config OutPutMode { get; set; }

        /// <summary>
        /// 模板所用模型的类型，用于代码提示
        /// </summary>
        public Type RefactType
        {
            get { return typeof(GenerateModel); }
        }

        /// <summary>
        /// 清除生成的结果
        /// </summary>
        public void ClearFileInfomation()
        {
            // Clear, remove and add in this class all lock the same list object, so results
            // recorded from several threads do not collide.
            lock (FileInfomation)
            {
                FileInfomation.Clear();
            }
        }

        /// <summary>
        /// 按文件名移除生成的结果
        /// </summary>
        public void RemoveFileInfomation(string fileName)
        {
            lock (FileInfomation)
            {
                // Removes every result with that name, for example both results of two tables that
                // share a name.
                FileInfomation.RemoveAll(f => f.FileName == fileName);
            }
        }

        /// <summary>
        /// 移除全部生成的结果
        /// </summary>
        public void RemoveAllFileInfomation()
        {
            ClearFileInfomation();
        }

        /// <summary>
        /// 为一次生成建立模板信息：模板、目录和字体沿用，临时表名取默认表
        /// </summary>
        public TemplateInfo CreateTemplateInfo(double fontSize, TableInfo defaultTable)
        {
            // The copy starts with no results, no GenerateModel and no OutPutMode.
            return new TemplateInfo
            {
                TempPath = TempPath,
                _TemplateFile = _TemplateFile,
                ShowType = ShowType,
                TempateContent = TempateContent,
                FontSize = fontSize,
                DefauleTableName = defaultTable?.TableName ?? DefauleTableName
            };
        }

        /// <summary>
        /// 一次生成的数据上下文，结束时清除读取过的映射和参数缓存
        /// </summary>
        public IDisposable CreateDataContext()
        {
            return new TemplateDataContext();
        }

        /// <summary>
        /// 记录一个表的生成结果
        /// </summary>
        public void InitStatusParam(TableInfo tableInfo, GenerateModel generateModel, string result, double fontSize)
        {
            // Overwritten on each call, so FontSize and GenerateModel reflect the last table
            // recorded.
            FontSize = fontSize;
            GenerateModel = generateModel;
            lock (FileInfomation)
            {
                // Each result is named after its table and has no path, so its FullPath stays
                // null.
                FileInfomation.Add(new FileInfomation
                {
                    FileName = tableInfo.TableName,
                    FileContent = result,
                    IsGenerate = true
                });
            }
        }
    }
}
