/*
 * Backs the window that shares a user's bound code-generation files to the cloud store. The
 * constructor wires the upload command, prepares the upload list and fetches the user's history
 * projects from the web API, and the rest of the form is set up when the view loads.
 * SharesYunModels lazily turns those history projects into a tree with one root per project and
 * its zipped files as children. ExecuteCmdUpload checks the bindings, serializes the bound files
 * together with the generation context, and sends them either as one package or file by file. The
 * history list is then updated, the outcome is reported through top notices, and on success the
 * window navigates away.
 */
using ICSharpCode.AvalonEdit.Highlighting;
using SOLVARIAUtils.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using CodeGeneration.CodeTemplate;
using Prism.Commands;
using DbModels.TemplateInfos;
using DbModels.NetWorks;
using DbModels.NetWorks.Models.Yun;
using Newtonsoft.Json.Linq;
using CodeGeneration.Data;
using Newtonsoft.Json;
using GalveLor.RetModels;
using GalveLor.Api;
using GalveLor;
using GalveLor.Entity;
using GalveLor.Models;
using Notifications.Wpf;
using CodeGeneration.UserControls.YunShareDirTree;
using SOLVARIAUtils.Extends;
using CodeGeneration.Helps;
using Nav;

namespace CodeGeneration.ViewModels.Yun
{
    partial class SharedYunWinViewModel : BindCanNitoficationBusyWinViewModelBase
    {
        /// <summary>
        /// ObsUploads must be created before InitObsUploadsChanged runs, because that method
        /// subscribes to the collection's CollectionChanged event and would throw on a null
        /// collection.
        /// </summary>
        public SharedYunWinViewModel()
        {
            CmdUpload = new DelegateCommand(ExecuteCmdUpload, CanCmdUpload);
            ObsUploads = new ObservableCollection<FileInfomation>();
            InitObsUploadsChanged();
            // This calls the service in the constructor. ObsHisProjects ends up non-null on every
            // path, which CheckControl relies on.
            InitObsHisProjects();
        }
        /// <summary>
        /// Form setup is left until the view is loaded rather than done in the constructor.
        /// </summary>
        protected override void OnViewLoaded()
        {
            InitForm();

        }
        public string Title { get; set; }
        public ObservableCollection<string> ObsLanguages { get; set; }
        public string CompatibleDbs { get; set; }
        public string DbsText { get; set; }
        public string SelectedLanguage { get; set; }
        public ObservableCollection<SharesEntity> ObsHisProjects { get; set; }
        public SharesEntity SelectHisProjects { get; set; }
        public string BindFilesSerize { get; set; }
        public ObservableCollection<FileInfomation> ObsFiles { get; set; }
        public FileInfomation CurrentFileInfomation { get; internal set; }
        public ObservableCollection<FileInfomation> ObsUploads { get; set; }

        void InitObsUploadsChanged()
        {
            ObsUploads.CollectionChanged += ObsUploads_CollectionChanged;
        }

        /// <summary>
        /// On each Add it walks the whole collection, not just e.NewItems, and detaches then
        /// reattaches the handler on every non-null item, so repeated adds never give one item two
        /// subscriptions; Remove and Reset actions are ignored, so removed items keep their
        /// handler.
        /// </summary>
        private void ObsUploads_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (var item in ObsUploads)
                {
                    if (item != null)
                    {
                        item.PropertyChanged -= Item_PropertyChanged;
                        item.PropertyChanged += Item_PropertyChanged;
                    }
                }
            }
        }
        /// <summary>
        /// Backing field for SharesYunModels; it stays null until the property is first read.
        /// </summary>
        ObservableCollection<YunShareModel> _SharesYunModels;
        /// <summary>
        /// Builds one root node per history project from its FILE_CONTENT. A project whose content
        /// cannot be loaded by Serization.Load is skipped, so the tree can hold fewer roots than
        /// ObsHisProjects has entries. The result replaces the placeholder collection through the
        /// SharesYunModels setter.
        /// </summary>
        void InitSharesModels()
        {
            var shares = new List<YunShareModel>();
            foreach (var item in ObsHisProjects)
            {
                Serization ser;
                try
                {
                    ser = Serization.Load(item.FILE_CONTENT);
                }
                catch (Exception)
                {
                    continue;
                }
                // Content that carries no YunSharedModel has its zip list rebuilt from the
                // serialized bound files; otherwise the stored list is used as is.
                var zipFun = ser.YunSharedModel == null ? TempFilesHelp.BuildZipFs(ser.BindFiles) : ser.YunSharedModel.ZipFiles;
                // The icon comes from the "ImageDir" application resource, so this needs a running
                // WPF Application that defines that key.
                var shareMo = new YunShareModel
                {
                    Yun = item,
                    IsRoot = true,
                    Header = item.SHARE_NAME,
                    ObsChilds = new ObservableCollection<YunShareModel>(),
                    Icon = System.Windows.Application.Current.FindResource("ImageDir") as System.Windows.Media.ImageSource
                };
                // Every tree returned by ToTrees becomes a direct child of the project's root
                // node.
                var zipFiles = TempFilesHelp.ToTrees(zipFun);
                foreach (var zipFile in zipFiles)
                {
                    shareMo.ObsChilds.Add(zipFile);
                }
                shares.Add(shareMo);
            }
            SharesYunModels = new ObservableCollection<YunShareModel>(shares);
        }
        /// <summary>
        /// On first read the getter stores an empty collection and then calls InitSharesModels,
        /// which assigns the finished collection through the setter. Later reads return that
        /// collection without rebuilding it, even if ObsHisProjects changes.
        /// </summary>
        public ObservableCollection<YunShareModel> SharesYunModels
        {
            get
            {
                if (_SharesYunModels == null)
                {
                    _SharesYunModels = new ObservableCollection<YunShareModel>();
                    InitSharesModels();
                }
                return _SharesYunModels;
            }
            set
            {
                _SharesYunModels = value;
            }
        }
        /// <summary>
        /// True sends the whole bound set as one package; false uploads each file in ObsUploads as
        /// its own entry.
        /// </summary>
        public bool IsUploadDir { get; set; } = true;
        public string ProjectName { get; set; }
        public string Description { get; set; }
        public int Ver1 { get; set; }
        public int Ver2 { get; set; }
        public int Ver3 { get; set; }
        /// <summary>
        /// Only used in package mode: true replaces the selected history project, false creates a
        /// new entry.
        /// </summary>
        public bool IsUpdateHis { get; set; } = true;
        /// <summary>
        /// A failed call, or a successful one whose DataObject is not a SharesEntity array, both
        /// yield an empty history list instead of an error.
        /// </summary>
        void InitObsHisProjects()
        {
            var retcode = vUserWebApi.GetApi(BaseWindow.Instance.userInfo).GetAllFileDetail();
            if (retcode.Result == RetCode.Success)
            {
                if (retcode.DataObject is SharesEntity[])
                {
                    var projects = (SharesEntity[])retcode.DataObject;
                    ObsHisProjects = new ObservableCollection<SharesEntity>(projects);
                }
                else
                {
                    ObsHisProjects = new ObservableCollection<SharesEntity>();
                }
            }
            else
            {
                ObsHisProjects = new ObservableCollection<SharesEntity>();
            }
        }
        /// <summary>
        /// Produces one SharedModel per zip file, with its MD5 taken from CodeHelps.GetMD5Hash on
        /// ZipPath; an empty input list gives an empty result.
        /// </summary>
        private List<SharedModel> GetSharedModels(List<ZipFile> zipFiles)
        {
            var shars = new List<SharedModel>();
            foreach (var zipFile in zipFiles)
            {
                var md5 = CodeGeneration.Helps.CodeHelps.GetMD5Hash(zipFile.ZipPath);
                shars.Add(
                    new SharedModel
                    {
                        DownLoadResult = "",
                        FilePath = zipFile.FilePath,
                        Md5 = md5,
                        ZipPath = zipFile.ZipPath
                    }
                    );
            }
            return shars;
        }

        #region 命令
        /// <summary>
        /// 上传命令
        /// </summary>
        public DelegateCommand CmdUpload { get; }
        /// <summary>
        /// The command is never disabled; every check is made inside ExecuteCmdUpload, which
        /// reports problems through warnings.
        /// </summary>
        bool CanCmdUpload()
        {
            return true;
        }
        void ExecuteCmdUpload()
        {
            if (!CheckControl()) return;
            TopMsgNotices("正在归并信息..", Direction.Left);
            var filesSerize = BindFilesSerize;
            var userInfo = BaseWindow.Instance.userInfo;
            if (string.IsNullOrEmpty(filesSerize))
            {
                TopMsgWarnings("请先绑定文件");
                return;
            }
            if (userInfo == null)
            {
                TopMsgWarnings("请先登陆,在使用");
                return;
            }

            if (SelectedLanguage == null)
            {
                TopMsgWarnings("语言必须选择");
                return;
            }
            // The language code is the position of SelectedLanguage in LanguagesHelp.Names, and it
            // is also written into context.language. For example, the third name gives 2, and a
            // name that is not in the list gives -1.
            var langCode = context.language = CodeGeneration.Helps.LanguagesHelp.Names.IndexOf(SelectedLanguage);

            // FileCount and FileSize summarize ObsUploads; two files of 100 and 250 bytes give
            // FileCount 2 and FileSize 350.
            var sharedModel = new SharedModel
            {
                IsValid = null,
                Compress = null,
                // Only the compatible databases are shared, never the connection's settings.
                DbSerialize = CompatibleDbs,
                DbSerializeShareModel = null,
                DownLoadResult = "",
                DownLoads = 0,
                FilePath = null,
                Md5 = null,
                Password = null,
                ZipPath = null,
                Language = langCode,
                FileCount = ObsUploads.Count,
                FileSize = ObsUploads.Sum(f => f.ContentLength)
            };

            var serialization = new Serization
            {
                BindFiles = filesSerize,
                context = context,
                Language = langCode,
                YunSharedModel = sharedModel
            };

            TopMsgNotices("开始打包并且生成信息..", Direction.Left);
            // Blocking on Result keeps the calling thread waiting until serialization finishes, so
            // data is complete before any upload starts.
            var data = serialization.Serliable().Result;
            // In per-file mode ret is replaced only by a failing response, so the final check sees
            // either this initial value or the last failure.
            var ret = new RetCode();
            TopMsgNotices("打包完毕,正在上传网络..", Direction.Left);
            UserWebApi Api = vUserWebApi.GetApi(userInfo);

            if (IsUploadDir)
            {
                // With IsUpdateHis set and no history project selected, nothing is sent.
                ret.Result = IsUpdateHis && SelectHisProjects == null ? RetCodes.NullError.Code : RetCode.Success;
                ret.ErrorMsg = "请选择要更新的项目";
                if (!IsUpdateHis)
                {
                    // A project named "Demo" is stored as "Demo.zip" with version Ver1.Ver2.Ver3.
                    ret = Api.RepositeFileDetail(
                        ProjectName + ".zip",
                        Description,
                        Ver1,
                        Ver2,
                        Ver3,
                        data);

                    // This local entity is built from the same values and is added only when the
                    // service reports success but returns no SharesEntity of its own.
                    var shareEnt = TempFilesHelp.Cvt2SharesEntity(ProjectName + ".zip", Description, Ver1, Ver2, Ver3, data);
                    if (ret.Result == RetCode.Success)
                        ObsHisProjects.Add(ret.DataObject as SharesEntity ?? shareEnt);
                }
                else
                {
                    if (SelectHisProjects != null)
                    {
                        // The existing entry is addressed by the selected project's ID, so the
                        // service replaces it rather than adding a new one.
                        ret = Api.AddOrReplaceFileDetail(
                        SelectHisProjects.ID,
                        ProjectName + ".zip",
                        Description,
                        Ver1,
                        Ver2,
                        Ver3,
                        data);
                        // The local copy is updated to match what was sent and is marked as not
                        // yet approved.
                        SelectHisProjects.FILE_CONTENT = data;
                        SelectHisProjects.DESCRIPTION = Description;
                        SelectHisProjects.IS_VALID_PASS = false;
                        SelectHisProjects.SHARE_NAME = ProjectName + ".zip";
                        // The version is kept as dotted text; Ver1=1, Ver2=2, Ver3=3 gives
                        // "1.2.3".
                        SelectHisProjects.SHARE_VERSION = $"{Ver1}.{Ver2}.{Ver3}";
                        SelectHisProjects.UPLOAD_DATE = DateTime.Now;
                    }
                }
            }
            else
            {
                // Per-file results are reported one by one; a failure is kept in ret for the summary.
                foreach (var file in ObsUploads)
                {
                    // Each file becomes a compressed, one-file share that carries the file's own
                    // Md5 and no database list.
                    var sharedmo = new SharedModel
                    {
                        IsValid = null,
                        Compress = true,
                        DbSerialize = null,
                        DbSerializeShareModel = null,
                        DownLoadResult = "",
                        DownLoads = 0,
                        FilePath = null,
                        Md5 = file.Md5,
                        Password = null,
                        ZipPath = file.Name,
                        Language = langCode,
                        FileCount = 1,
                        FileSize = file.ContentLength
                    };
                    // The per-file package holds only this file's serialized content, with no
                    // generation context or language set on the Serization.
                    var serialeze = new Serization
                    {
                        YunSharedModel = sharedmo,
                        BindFiles = TempFilesHelp.GetFileWithContentSerialize(new List<FileInfomation>() { file })
                    };
                    var p1 = serialeze.Serliable();
                    // Waiting here uploads the files strictly one after another.
                    p1.Wait();
                    var newFileName = file.Name + ".zip";
                    // Per-file uploads get fixed metadata: the name plus ".zip", a default
                    // description derived from the name, and version 1.1.1.
                    var response =
                    Api.RepositeFileDetail(
                        file.Name + ".zip",
                        file.Name + "/默认注释说明",
                        1,
                        1,
                        1,
                        p1.Result);
                    if (response.Result == RetCode.Success)
                    {
                        var entity = TempFilesHelp.Cvt2SharesEntity(
                            newFileName,
                            file.Name + "/默认注释说明",
                            1, 1, 1,
                            p1.Result);
                        // The history entry is built locally from the sent values, not taken from
                        // the response.
                        ObsHisProjects.Add(entity);
                        TopMsgSuccess($"{file.Name}已经上传成功", 1);
                    }
                    else
                    {
                        TopMsgError($"{file.Name}上传失败 原因:{response.Result},{response.ErrorMsg}", 1);
                        ret = response;
                    }
                }
            }
            if (ret.Result == RetCode.Success)
            {
                TopMsgSuccess("上传成功!", 1);

                // Navigation happens only after a successful overall result; a failure leaves the
                // user on this window.
                NavigationYun(BaseWindow.Navigations, Nav);
            }
            else
            {
                TopMsgError($"上传失败 原因:{ret.Result},{ret.ErrorMsg}");
                // This lets the shared base class react to the failing return code, beyond the
                // error message shown above it.
                ProcessUserRetcode(ret);
            }

        }


        /// <summary>
        /// 检查控件是否为null
        /// <para>主要是检查绑定控件是否全部完后</para>
        /// </summary>
        /// <returns></returns>
        bool CheckControl()
        {
            // Each bound value is checked in turn, and the first null one produces a warning and
            // stops the upload before anything is serialized.
            if (ObsLanguages == null)
            {
                TopMsgWarnings("语言控件集合不能为null");
                return false;
            }
            if (CompatibleDbs == null)
            {
                TopMsgWarnings("兼容的数据库类型不能为null");
                return false;
            }
            if (SelectedLanguage == null)
            {
                TopMsgWarnings("选择语言不能为null");
                return false;
            }
            if (ObsHisProjects == null)
            {
                TopMsgWarnings("历史项目不能为null");
                return false;
            }
            return true;
        }

        #endregion
    }

}
