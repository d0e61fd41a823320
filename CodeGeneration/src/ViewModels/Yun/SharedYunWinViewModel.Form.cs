/*
 * Fills the share form and keeps the list of files to upload in step with the user's choices.
 * InitForm sets the choices and lists the local template directory. Item_PropertyChanged drops an
 * unchecked file from ObsUploads, and RefreshBindFiles then rebuilds the serialized upload set.
 * OnSelectHisProjectsChanged copies the name, description, version and language of a previously
 * shared project into the form.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CodeGeneration.Helps;
using CodeGeneration.UserControls;
using DbModels;
using DbModels.TemplateInfos;
using LYPUtils;
using Nav;
using SaveData.Yun;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// 共享窗体：表单的选择项和要共享的文件
    /// </summary>
    partial class SharedYunWinViewModel
    {
        /// <summary>
        /// 共享时的环境
        /// </summary>
        ShareContext context = new ShareContext();

        /// <summary>
        /// 上传成功后导航到库房
        /// </summary>
        public Navigation Nav { get; set; } = BaseWindow.StoreNavigation;

        /// <summary>
        /// 可选的兼容数据库
        /// </summary>
        public ObservableCollection<CheckItem> DbItems { get; set; }

        /// <summary>
        /// 表单的选择项：语言、兼容数据库；本地模板目录
        /// </summary>
        void InitForm()
        {
            Title = "分享到云";
            ObsLanguages = new ObservableCollection<string>(LanguagesHelp.Names);
            SelectedLanguage = SelectedLanguage ?? LanguagesHelp.Names.FirstOrDefault();
            // Every DbTypes name except None becomes a checkable compatible database.
            DbItems = CheckItem.GetCheckItems(System.Enum.GetNames(typeof(DbTypes)).Where(n => n != nameof(DbTypes.None)).ToList());
            // Keeps a value already set and only replaces null with an empty string.
            CompatibleDbs = CompatibleDbs ?? "";
            ObsFiles = new ObservableCollection<FileInfomation>();
            DirUtils.CreateFileList(SaveYunHandleUtils.GetTemplateDirRootPath(), ObsFiles);
        }

        /// <summary>
        /// 要上传的文件改变后重新绑定
        /// </summary>
        internal void RefreshBindFiles()
        {
            // With nothing to upload, the serialized set is null rather than an empty
            // serialization.
            BindFilesSerize = ObsUploads.Count == 0 ? null : TempFilesHelp.GetFileWithContentSerialize(ObsUploads.ToList());
        }

        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only unchecking is handled here, so checking a file again does not add it back
            // through this method.
            if (e.PropertyName == nameof(FileInfomation.IsChecked) && sender is FileInfomation file && !file.IsChecked)
            {
                ObsUploads.Remove(file);
                RefreshBindFiles();
            }
        }

        /// <summary>
        /// 选择共享过的项目后，表单取它的名称、说明和版本
        /// </summary>
        void OnSelectHisProjectsChanged()
        {
            if (SelectHisProjects == null)
            {
                return;
            }
            // A trailing .zip is cut off, so Demo.zip fills the form as Demo; a null name stays
            // null.
            ProjectName = (SelectHisProjects.ProjectName ?? "").EndsWith(".zip") ? SelectHisProjects.ProjectName.Substring(0, SelectHisProjects.ProjectName.Length - 4) : SelectHisProjects.ProjectName;
            Description = SelectHisProjects.Description;
            // Each dot-separated part becomes an int, and non-numeric parts become 0. For example,
            // 2.x becomes [2,0], and Ver3 then takes 0 from ElementAtOrDefault.
            var vers = (SelectHisProjects.Ver ?? "").Split('.').Select(v => int.TryParse(v, out var n) ? n : 0).ToList();
            Ver1 = vers.ElementAtOrDefault(0);
            Ver2 = vers.ElementAtOrDefault(1);
            Ver3 = vers.ElementAtOrDefault(2);
            if (!string.IsNullOrEmpty(SelectHisProjects.Language))
                SelectedLanguage = SelectHisProjects.Language;
        }
    }
}
