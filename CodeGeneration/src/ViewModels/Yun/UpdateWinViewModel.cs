/*
 * Checks a remote update service for a newer release, downloads it into an "updateN" location
 * under the working directory, and can end the process after opening that folder. Loading the
 * view, or CheckAgain, runs CheckByServer, which takes the newest UpdateinfoModel by AddTime and
 * compares it, and the serialized table-info versions, with the user's data. When either differs,
 * it opens UpdateinfoWin. CmdDownload checks the user's organization data and device counts, then
 * goes through ExecuteDownloadUpdate and SetDownload to Download and UnZipUpdateExe, updating
 * DownloadStatus and CurrentPecent along the way. ref_tabInfosVersions carries the last seen
 * table-info versions from one check to the next.
 */
using DbModels;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using GalveLor;
using GalveLor.RetModels;
using GalveLor.MainServices;
using LYPUtils;
using CodeGeneration.Views.Yun;
using System.Windows.Threading;

namespace CodeGeneration.ViewModels.Yun
{
    public class UpdateWinViewModel : WindowBindBase
    {
        protected override void OnViewLoaded()
        {
            // Each load of the view runs a fresh check.
            CheckByServer();
        }

        /// <summary>
        /// 再次检查（窗体再次显示时）
        /// </summary>
        public void CheckAgain()
        {
            CheckByServer();
        }

        string newVer;
        public string NewVer
        {
            get { return newVer; }
            set { SetProperty(ref newVer, value); }
        }

        void CheckByServer()
        {
            try
            {
                // Cleared first so that a failed check shows no version left over from an earlier
                // one.
                NewVer = string.Empty;
                // CmdSkipVer is unchecked through the application dispatcher, so the call runs on
                // the UI thread whichever thread CheckByServer is on.
                App.Current.Dispatcher.Invoke(() =>
                {
                    CmdSkipVer.Checked(false);
                });

                LoggerHelper.Logger.Error("开始检查更新。。。");
                // Starting value only; the callback replaces it with the newest remote Ver before
                // any comparison.
                String ver = "1.0.0.";
                List<UpdateinfoModel> mos = null;
                RetCode retcode;

                UpdateService.GetSingleTon(dt =>
                {
                    mos = dt as List<UpdateinfoModel>;
                }).GetUpdateinfoModels(out retcode, (eo) =>
                {
                    // Newest record by AddTime; an empty list makes this null, and the next line
                    // then throws a NullReferenceException, which the catch below logs.
                    var remote = eo.OrderByDescending(e => e.AddTime).FirstOrDefault();
                    try
                    {
                        LoggerHelper.Logger.Error($"取得云端对应的DotNette框架版本为:{remote.SaveCsVer}。。。");
                        ver = remote.Ver;
                        NewVer = ver;

                        UserService.GetSingleTon(ut =>
                        {
                            var me = ut as UserModel;
                            if (me != null)
                            {
                                // The first check only records the JSON of TabInfosVersion; later
                                // checks store the new JSON and persist it through
                                // RaiseSaveConfigInfo only when it differs.
                                if (string.IsNullOrEmpty(ref_tabInfosVersions))
                                {
                                    ref_tabInfosVersions = SerializerHelper.Instance.ToJsonString(me.TabInfosVersion);
                                }
                                else
                                {
                                    var selfstr = SerializerHelper.Instance.ToJsonString(me.TabInfosVersion);
                                    if (ref_tabInfosVersions != selfstr)
                                    {
                                        ref_tabInfosVersions = selfstr;
                                        // The check lambda always returns true, so the save runs
                                        // whenever the JSON changed.
                                        this.RaiseSaveConfigInfo(new object[] { ref_tabInfosVersions }, c => true);
                                    }
                                }
                            }
                        }).IsPassDateLine(out retcode, (le) =>
                        {
                            // A null result means there is nothing to compare, and no prompt is
                            // shown.
                            if (le != null)
                            {
                                var tabInfosversion = le.GetDowloadTabInfoVersion();
                                // An update is offered when the user's Ver sorts before the remote
                                // Ver by string comparison, or when the downloaded table-info
                                // versions serialize differently from ref_tabInfosVersions; a null
                                // le.Ver makes the first test false.
                                if ((le.Ver?.CompareTo(ver) < 0) || (SerializerHelper.Instance.ToJsonString(tabInfosversion) != ref_tabInfosVersions))
                                {
                                    LoggerHelper.Logger.Error($"检测到更新。。。通知用户进行更新。。。");
                                    App.Current.Dispatcher.Invoke(() =>
                                    {
                                        var win = new UpdateinfoWin(le, remote);
                                        // OK in UpdateinfoWin marks the download as Haved and any
                                        // other result as NoStart; both cases then set
                                        // IsCanDownload.
                                        if (new InteractionRequest<object>().Raise(win) as MessageBoxResult? == MessageBoxResult.OK)
                                        {
                                            DownloadStatus = StartStus.Haved;
                                        }
                                        else
                                        {
                                            DownloadStatus = StartStus.NoStart;
                                        }
                                        IsCanDownload = true;

                                    });
                                }
                            }
                        });

                        // Logged whether or not an update was found.
                        LoggerHelper.Logger.Error($"检查是否有新版本结束，云端版本信息为:版本{ver}。。。");
                    }
                    catch (Exception ex)
                    {
                        LoggerHelper.Logger.Error($"检查更新错误，错误信息为:{ex.Message}。。。");
                    }
                });
                // 没有更新，或授权校验没有通过
                if (!retcode.IsSuccess())
                {
                    // Only a failed retcode changes CheckStr; a successful check leaves the
                    // previous text in place.
                    CheckStr = retcode.Message;
                }
            }
            catch { }
        }

        /// <summary>
        /// 授权和更新信息的数据表版本（上次保存的）
        /// </summary>
        string ref_tabInfosVersions;

        /// <summary>
        /// 是否由用户点击检查更新
        /// </summary>
        public bool IsClickCheck { get; set; }

        #region 主窗体设置的状态
        /// <summary>
        /// 是否检查到更新
        /// </summary>
        public bool IsCheckedUpdate { get; set; }

        /// <summary>
        /// 是否正在下载
        /// </summary>
        public bool DownLoad { get; set; }

        /// <summary>
        /// 是否可下载签名
        /// </summary>
        public bool IsDownloadSign { get; set; }

        /// <summary>
        /// 是否可下载程序
        /// </summary>
        public bool IsDownloadSrc { get; set; }

        /// <summary>
        /// 是否显示更新历史
        /// </summary>
        public bool OpenHistory { get; set; }

        /// <summary>
        /// 是否开始下载
        /// </summary>
        public bool BeginDownLoad { get; set; }

        /// <summary>
        /// 新版本的说明
        /// </summary>
        public string NewVersion { get; set; }
        #endregion

        /// <summary>
        /// 处理界面上等待的消息
        /// </summary>
        void DoEvents()
        {
            // Pushes a nested dispatcher frame that a Background-priority callback ends, so queued
            // work of higher priority, such as rendering and input, runs before PushFrame returns.
            var frame = new DispatcherFrame();
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// 保存数据表版本（args[0]），check通过时
        /// </summary>
        void RaiseSaveConfigInfo(object[] args, Func<object, bool> check)
        {
            // Only args[0] is read; a value that is not a string is stored as null content under
            // the fixed name TabInfosVersions.
            if (check(args[0]))
            {
                new SaveData.BLL.DicsBLL().dal.UpdateOrAddBySaveName(new SaveData.Model.DicsModel { SaveName = "TabInfosVersions", SaveContent = args[0] as string });
            }
        }

        /// <summary>
        /// 机构信息不完整时，提示到网站完善后再更新
        /// </summary>
        void RaiseInstantiationVertifyControl(object arg, Func<object, bool> check)
        {
            // Its only caller passes a check that always returns true, so the warning appears each
            // time the user accepts opening the site.
            if (check(arg))
            {
                MsgBox.Warn("请在网站完善机构信息后，重新检查更新");
            }
        }

        /// <summary>
        /// 下载更新：授权和期限校验通过后才下载
        /// </summary>
        void ExecuteDownloadUpdate()
        {
            RetCode retcode = null;
            // SetDownload runs inside the IsPassDateLine callback and gets the retcode variable
            // captured by the lambda.
            UserService.GetSingleTon(null).IsPassDateLine(out retcode, le => SetDownload(retcode));
            // A failed check shows its message and sets IsCanDownload to false.
            if (!retcode.IsSuccess())
            {
                CheckStr = retcode.Message;
                IsCanDownload = false;
            }
        }

        bool _IsAutoCheckupdate;
        public bool IsAutoCheckupdate
        {
            get
            {
                // The getter reports IsClickCheck; the setter stores into _IsAutoCheckupdate and
                // raises the change notification, but that field is not read back here.
                if (IsClickCheck)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set { SetProperty(ref _IsAutoCheckupdate, value); }
        }

        /// <summary>
        /// Static text from Lang.LogError2, compared with the command's Content in
        /// ExecuteCmdSkipVer.
        /// </summary>
        public static string SkipVerName = GalveLor.OLangControlLib.StringResource.Get(nameof(CodeGeneration.Properties.Langs.Lang.LogError2));
        DelegateCommand _CmdSkipVer;
        /// <summary>
        /// 跳过指定版本
        /// </summary>
        public DelegateCommand CmdSkipVer
        {
            get
            {
                return _CmdSkipVer ?? (_CmdSkipVer = new DelegateCommand(ExecuteCmdSkipVer));
            }
        }
        void ExecuteCmdSkipVer()
        {
            // The command is checked only when its Content text equals SkipVerName and unchecked
            // for any other text; CheckByServer unchecks it again at the start of each check.
            if (SkipVerName == CmdSkipVer.Content.ToString())
            {
                CmdSkipVer.Checked(true);
            }
            else
            {
                CmdSkipVer.Checked(false);
            }
        }

        internal void SetDownload(RetCode retcode)
        {
            // Lets pending UI work run before the update list is requested.
            DoEvents();
            List<UpdateinfoModel> mos = null;

            UpdateService.GetSingleTon(dt =>
               {
                   mos = dt as List<UpdateinfoModel>;
               }).GetUpdateinfoModels((re) => { retcode = re; }, (eo) =>
              {
                  var remote = eo.OrderByDescending(e => e.AddTime).FirstOrDefault();
                  var uploads = new List<Tuple<string, Uri>>();

                  uploads.Add(Tuple.Create(GetUpdateFilePath(".ini"), remote.VerUrlV4));
                  uploads.Add(Tuple.Create(GetUpdateFilePath(), remote.VerUrlZipV4));

                  LogerService.GetSingleTon(dt =>
                     {

                     }).SaveLogers(new List<LogerModel>() {

                    new LogerModel(){ Ver=remote.Ver,  LogInfo= $"从云端取得的地址为：{remote.VerUrlZipV4}",LType=LogType.Other.ToString() },
                     });


                  // Status and progress are reset before the transfer starts.
                  DownloadStatus = StartStus.Runing;
                  CurrentPecent = 0;

                  Download(uploads);

                  DoEvents();

                  // Extraction follows the download, and Complete is set only after it returns.
                  UnZipUpdateExe();
                  DoEvents();

                  DownloadStatus = StartStus.Complete;

              });


            DoEvents();


        }


        /// <summary>
        /// Takes the newest record's VerUrlV4 and VerUrlZipV4 as the download addresses, fills the
        /// texts through InitContent, keeps the whole list newest first in LisUpdateInfos, then
        /// logs both addresses; the log step uses First, which throws on an empty list.
        /// </summary>
        void InitUri()
        {
            UpdateService.GetSingleTon(o =>
            {
                var update = o as List<UpdateinfoModel>;

                RetCode retcode;
                UpdateService.GetSingleTon(li =>
                {
                    var mos = li as List<UpdateinfoModel>;

                    // FirstOrDefault keeps an empty list from throwing here; the two addresses
                    // then keep their previous values.
                    var MO = mos.OrderByDescending(e => e.AddTime).FirstOrDefault();
                    if (MO != null)
                    {
                        DownloadUri = MO.VerUrlV4;
                        DownloadUpdateUri = MO.VerUrlZipV4;
                    }

                    InitContent();
                    LisUpdateInfos = mos.OrderByDescending(e => e.AddTime).ToList();


                }).GetUpdateinfoModels(out retcode);

                LogerService.GetSingleTon(dt =>
                {

                }).SaveLogers(new List<LogerModel>() {

                    new LogerModel(){ Ver=update.OrderByDescending(e=>e.AddTime).First().Ver,  LogInfo= $"version.ini对应的地址为：{DownloadUri}",LType=LogType.Other.ToString() },
                     new LogerModel(){ Ver=update.OrderByDescending(e=>e.AddTime).First().Ver,  LogInfo= $"updatexe的压缩文件对应的地址为：{DownloadUpdateUri}",LType=LogType.Other.ToString() }
                });

            }).GetUpdateinfoModels(out RetCode retCode);
        }

        /// <summary>
        /// Sets CheckStr to the newest Ver placed between the TisOfUpdate1 and TisOfUpdate2 texts,
        /// and Description to every record, newest first, as a header line followed by its
        /// VUpdateInfoStr.
        /// </summary>
        void InitContent()
        {

            UpdateService.GetSingleTon(o =>
            {

                var update = o as List<UpdateinfoModel>;


                LogerService.GetSingleTon(dt =>
                {

                }).SaveLogers(new List<LogerModel>() {
                                     new LogerModel(){ Ver=update.OrderByDescending(e=>e.AddTime).First().Ver, LogInfo="InitContent成功",LType=LogType.Other.ToString()}
                });

                CheckStr = $"{GalveLor.OLangControlLib.StringResource.Get(nameof(CodeGeneration.Properties.Langs.Lang.TisOfUpdate1))} {update.OrderByDescending(e => e.AddTime).First().Ver}，{GalveLor.OLangControlLib.StringResource.Get(nameof(CodeGeneration.Properties.Langs.Lang.TisOfUpdate2))}";

                var sb = new StringBuilder();

                foreach (var item in update.OrderByDescending(e => e.AddTime).ToList())
                {

                    // Header format is 【yyyy-MM-dd  Ver】 with two spaces; AddTime.Value throws if
                    // any record has no AddTime.
                    sb.AppendLine($"【{item.AddTime.Value.ToString("yyyy-MM-dd")}  {item.Ver}】");
                    sb.AppendLine($"{item.VUpdateInfoStr}");
                }

                Description = sb.ToString();


            }).GetUpdateinfoModels(out RetCode retCode);
        }

        List<UpdateinfoModel> updateInfos;
        public List<UpdateinfoModel> LisUpdateInfos
        {
            get { return updateInfos; }
            set { SetProperty(ref updateInfos, value); }
        }

        Uri downloadUri;
        public Uri DownloadUri
        {
            get { return downloadUri; }
            set { SetProperty(ref downloadUri, value); }
        }

        Uri downloadUpdateUri;
        public Uri DownloadUpdateUri
        {
            get { return downloadUpdateUri; }
            set { SetProperty(ref downloadUpdateUri, value); }
        }

        string checkStr;
        public string CheckStr
        {
            get { return checkStr; }
            set { SetProperty(ref checkStr, value); }
        }

        string _Description;
        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }

        string _UpdateContent;
        public string UpdateContent
        {
            get { return _UpdateContent; }
            set { SetProperty(ref _UpdateContent, value); }
        }

        Visibility _IsBusyVisibility;
        public Visibility IsBusyVisibility
        {
            get { return _IsBusyVisibility; }
            set { SetProperty(ref _IsBusyVisibility, value); }
        }

        bool _IsCanDownload;
        public bool IsCanDownload
        {
            get { return _IsCanDownload; }
            set { SetProperty(ref _IsCanDownload, value); }
        }

        double _CurrentPecent;
        public double CurrentPecent
        {
            get { return _CurrentPecent; }
            set { SetProperty(ref _CurrentPecent, value); }
        }

        StartStus _DownloadStatus;
        public StartStus DownloadStatus
        {
            get { return _DownloadStatus; }
            set { SetProperty(ref _DownloadStatus, value); }
        }

        DelegateCommand _CmdDownload;
        /// <summary>
        /// 下载
        /// </summary>
        public DelegateCommand CmdDownload
        {
            get
            {
                return _CmdDownload ?? (_CmdDownload = new DelegateCommand(ExecuteCmdDownload));
            }
        }

        void ExecuteCmdDownload()
        {
            // All checks run inside the UserService callback, with its argument cast to UserModel.
            GalveLor.MainServices.UserService.GetSingleTon(new Action<object>(u =>
            {
                var user = u as GalveLor.UserModel;
                // The organization and device checks apply only when IsCheckVertify4Update is set;
                // otherwise the download starts directly.
                if (user.IsCheckVertify4Update)
                {
                    // Missing CompanyId, Hardware or StuffId stops the download; on OK the site is
                    // opened on a separate task and a follow-up warning is shown.
                    if (string.IsNullOrEmpty(user.CompanyId) || string.IsNullOrEmpty(user.Hardware) || string.IsNullOrEmpty(user.StuffId))
                    {
                        var infowin = new WarningWin(new WarningWinViewModel($"您还没有完善机构信息,还不能进行更新！"));
                        if (new InteractionRequest<object>().Raise(infowin) as MessageBoxResult? == MessageBoxResult.OK)
                        {
                            new Task(() =>
                            { Process.Start("http://www.bribenix.com"); }).Start();

                            this.RaiseInstantiationVertifyControl(new object(), c => true);
                        }
                        // Nothing is downloaded in this case, whatever the user answered.
                        return;
                    }
                    else if (user.CmClient + user.Cmadapter > 3)
                    {
                        // More than three combined, e.g. 2 clients and 2 adapters, records an
                        // UnVertifyInfoModel for the user and ends the process with exit code 1; 2
                        // and 1 still pass.
                        var tishistory = $"设备配置错误,CM连接客户端为{user.CmClient},CM连接适配器为{user.Cmadapter}。";
                        tishistory += "超出系统设备配置，请联系管理员。";
                        RetCode tc;
                        UnVertifyInfoService.GetSingleTon(null).AddUnVertifyInfoModel(new List<UnVertifyInfoModel>()
                        {
                            new UnVertifyInfoModel() { UserName = user.UserName, Remarks1 = tishistory,VertifyDevice=user.StuffId }
                        }, out tc);

                        // Shutdown asks WPF to close, and Environment.Exit then ends the process
                        // at once with code 1.
                        App.Current.Shutdown();

                        Environment.Exit(1);

                        return;
                    }
                }



                try
                {
                    // The busy indicator is shown around ExecuteDownloadUpdate and hidden in
                    // finally; exceptions from it are swallowed.
                    IsBusyVisibility = Visibility.Visible;

                    ExecuteDownloadUpdate();

                }
                catch { }
                finally
                {
                    IsBusyVisibility = Visibility.Collapsed;

                }
            }));

        }

        public static string GetUpdateFilePath(string suffix = ".zip")
        {
            return $"{GetUpdateBasePath()}{suffix}";
        }

        public static string GetUpdateBasePath()
        {
            // Uses the process working directory, which need not be the executable's folder; the
            // same path is the extraction folder and the stem of the ini, zip and txt names.
            return $@"{Directory.GetCurrentDirectory() }\updateN";
        }

        void UnZipUpdateExe()
        {

            var remoteZipPath = GetUpdateFilePath();
            // Nothing happens when no zip is present.
            if (File.Exists(remoteZipPath))
            {
                var filepath = GetUpdateBasePath();
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(filepath);

                var encoding = FileHelper.GetEncoding(remoteZipPath);
                if (encoding == null)
                {
                    // Encoding.Default is used when FileHelper.GetEncoding returns null.
                    encoding = Encoding.Default;
                }
                ZipHelper.DecompressToDirectory(remoteZipPath, filepath, false, encoding);
            }
        }

        void Download(List<Tuple<string, Uri>> uploads)
        {
            // Captured by the callbacks and set from the zip's reported content length; the
            // progress percentage divides by it.
            long length = 0;

            //云端ini地址

            var remoteIniUrl = uploads[0].Item2;
            //云端zip地址
            var remoteZipUrl = uploads[1].Item2;

            string LoacalIniPath = uploads[0].Item1;
            string remoteZipPath = uploads[1].Item1;

            //进行更新的时候,更新ini
            //如果ini下载成功,那么就下载zip文件

            if (File.Exists(LoacalIniPath) && DownloadCore.GetFileSize(remoteIniUrl) == FileHelper.GetFileBytesLength(LoacalIniPath))
            {
                // Reached when a local ini exists and its byte length equals the remote size. The
                // zip is then fetched only when the ETag stored in updateN.txt differs from the
                // server ETag of CommonStaticLib.IniURL; when they match nothing is downloaded,
                // and UnZipUpdateExe extracts the existing zip.
                var localEtag = FileHelper.ReadText(GetUpdateFilePath(".txt"));
                var serviceEtag = DownloadCore.GetWebEtag(Service.Azure.CommonService.CommonStaticLib.IniURL);

                if (localEtag != serviceEtag)
                {
                    // The first callback ends the process the same way as CmdClosePrograme.
                    DownloadCore.Download(remoteZipUrl, remoteZipPath, () => { App.Current.Shutdown(); Environment.Exit(1); },
                currentPos =>
                {
                    // Progress as a whole percentage, e.g. 512 of 2048 bytes gives 25.
                    CurrentPecent = (long)((((double)currentPos) / length) * 100);
                }, (stream, contentLength) =>
                {
                    //赋值长度
                    length = contentLength;

                    //在下载zip文件之前,就把etag的标识写入本地txt文件
                    var txtPath = GetUpdateFilePath(".txt");
                    // The new ETag is written before any zip data arrives, so the txt already
                    // holds it while the zip is still incomplete.
                    FileHelper.CreateNewFile(txtPath);
                    FileHelper.WriteTxt(txtPath, serviceEtag);

                    return i =>
                    {
                        // Each received buffer is passed to FileHelper.WriteBuffer for the zip
                        // path.
                        FileHelper.WriteBuffer(GetUpdateFilePath(), i);
                    };


                });
                }

            }
            else
            {
                // Without a matching local ini, both files are fetched: the ini first, with no
                // progress reporting, then the zip.
                DownloadCore.Download(remoteIniUrl, LoacalIniPath, null, null, (stream, contentLength) =>
                {
                    return i =>
                    {
                        FileHelper.WriteBuffer(LoacalIniPath, i);
                    };


                });



                DownloadCore.Download(remoteZipUrl, remoteZipPath, () => { App.Current.Shutdown(); Environment.Exit(1); },
                currentPos =>
                {
                    // Same percentage rule as in the branch above.
                    CurrentPecent = (long)((((double)currentPos) / length) * 100);
                }, (stream, contentLength) =>
                {

                    length = contentLength;

                    //在下载zip文件之前,就把etag的标识写入本地txt文件
                    var txtPath = GetUpdateFilePath(".txt");
                    FileHelper.CreateNewFile(txtPath);
                    // The ETag is requested from the server again here, as no earlier value exists
                    // in this branch.
                    FileHelper.WriteTxt(txtPath, DownloadCore.GetWebEtag(Service.Azure.CommonService.CommonStaticLib.IniURL));

                    return i =>
                    {
                        FileHelper.WriteBuffer(remoteZipPath, i);
                    };


                });


            }


        }

        /// <summary>
        /// 本地保存的etag
        /// </summary>
        /// <param name="saveETagPath"></param>
        /// <param name="saveZipPath"></param>
        /// <returns></returns>
        public static string GetETag(string saveETagPath, string saveZipPath)
        {
            // Creates an empty ETag file when it is missing. Without a local zip it returns the
            // stored text; with one it returns the server ETag of IniURL instead.
            if (!File.Exists(saveETagPath))
            {
                FileHelper.CreateNewFile(saveETagPath);
            }
            if (!File.Exists(saveZipPath))
            {
                return FileHelper.ReadText(saveETagPath);
            }
            else
            {
                return DownloadCore.GetWebEtag(Service.Azure.CommonService.CommonStaticLib.IniURL);
            }
        }

        DelegateCommand _CmdClosePrograme;
        public DelegateCommand CmdClosePrograme
        {
            get
            {
                return _CmdClosePrograme ?? (_CmdClosePrograme = new DelegateCommand(ExecuteCmdClosePrograme));
            }
        }

        void ExecuteCmdClosePrograme()
        {
            // Starts the updateN folder path before the application shuts down.
            Process.Start(GetUpdateBasePath());

            App.Current.Shutdown();

            //至关重要的代码，关闭所有线程，不然无法产生新的进程
            Environment.Exit(1);
        }
    }

}
