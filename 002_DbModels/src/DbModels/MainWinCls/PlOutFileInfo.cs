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
    }
}
