/*
 * Drives a window that publishes local template folders to a remote service tree and downloads
 * service folders back to disk. InitServiceTemplates rebuilds ObsServiceFileInfos from the service
 * list when the user is logged in with the right role, and otherwise from locally saved records.
 * Around the rebuild it restores expanded and selected nodes by TemplateDir.Id. CurrentSeviceDir
 * is the shared anchor: uploads attach under it, deletes remove it, and downloads write under its
 * TemplateDir.Path. Uploads build a RetTemplateList of directory and file entities whose ids come
 * from hash codes of path strings, send it, store the returned guids and reload the tree.
 */
using CodeGeneration.Model;
using CodeGeneration.Properties;
using CodeGeneration.ui;
using CodeGeneration.ui.template;
using CodeGeneration.ui.yun;
using DbModels;
using DbModels.TemplateInfos;
using LYPUtils;
using LYPUtils.Conf;
using LYPUtils.JsonData;
using LYPUtils.Messages;
using LYPUtils.Ui;
using LYPUtilsExtends.ConfExtends;
using LYPUtilsExtends.File;
using LYPUtilsExtends.Ui;
using MahApps.Metro.Controls;
using Notifications.Wpf;
using Prism.Commands;
using SaveData;
using SaveData.SaveTemplHandle;
using SaveData.Yun;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using GalveLor;
using GalveLor.Entity;
using GalveLor.RetModels;

namespace CodeGeneration.ViewModels.Yun
{
    internal partial class YunSyncWinViewModel : BindCanNitoficationBusyWinViewModelBase
    {
        /// <summary>
        /// Upload, delete, new-folder, download and directory-change commands get CanExecute
        /// predicates built on login, role and CurrentSeviceDir; expand, shrink and refresh are
        /// always enabled.
        /// </summary>
        public YunSyncWinViewModel()
        {
            CmdUploadYun = new DelegateCommand(ExecuteCmdUploadYun, CanExecuteCmdUploadYun);
            CmdExpandAll = new DelegateCommand(ExecuteCmdExpandAll);
            CmdExpandCurrent = new DelegateCommand(ExecuteCmdExpandCurrent);
            CmdShrinkAll = new DelegateCommand(ExecuteCmdShrinkAll);
            CmdShrinkCurrent = new DelegateCommand(ExecuteCmdShrinkCurrent);
            CmdDelete = new DelegateCommand<string>(ExecuteCmdDelete, CanExecuteCmdDelete);
            CmdUploadYunSelect = new DelegateCommand(ExecuteCmdUploadYunSelect, CanExecuteCmdUploadYunSelect);
            CmdNewDir = new DelegateCommand<string>(ExecuteCmdNewDir, CanExecuteCmdNewDir);
            CmdDownLoadLocalSelect = new DelegateCommand(ExecuteCmdDownLoadLocalSelect, CanCmdDownLoadLocalSelect);
            CmdModifySeviceDir = new DelegateCommand(ExecuteCmdModifySeviceDir, CanExecuteCmdModifySeviceDir);
            CmdDownloadSelect = new DelegateCommand(ExecuteCmdDownloadSelect, CanExecuteCmdDownloadSelect);
            CmdRefresh = new DelegateCommand(ExecuteCmdRefresh);
        }

        /// <summary>
        /// InitAfter runs once the tree is ready: right after an empty service list, after a filled
        /// list is loaded, or at once on the local path; on failed or refused requests it is not
        /// called. isNeedMessageBox only silences the empty-list toast.
        /// </summary>
        private void InitServiceTemplates(Action InitAfter = null, bool isNeedMessageBox = true)
        {
            // Expanded and selected ids are collected before Clear so the rebuilt nodes can be
            // matched back by TemplateDir.Id.
            List<int> saveExpands = new List<int>();
            List<int> saveSelects = new List<int>();
            SaveExpand(ObsServiceFileInfos, saveExpands, saveSelects);
            ObsServiceFileInfos.Clear();
            var conf = SaveYunHandleUtils.GetServiceFileConfs();
            if (IsLogin() && IsRoleRight())
            {  //显示出线上有哪些发布
                conf.HandleRetFailed(ret => { MessageUtils.ShowDialog("网络问题,获取服务列表失败"); });
                conf.HandleRetNoAccess(ret => { MessageUtils.ShowDialog("你没有权限访问此服务列表"); });
                List<Task> lisTask = new List<Task>();
                conf.HandleRetOk(ret =>
                {
                    ObsServiceFileInfos.Clear();
                    if (ret.Retdata.ServicefileinfosEntity.Count == 0)
                    {
                        // An empty service list means nothing is published, so local publish
                        // records are dropped.
                        SaveYunHandleUtils.DeleAllLocalInfos();
                        if (isNeedMessageBox)
                        {
                            ToastNotificationHelper.ShowDefaultDialogWarning("未发现发布, 直接发布即可.");
                        }
                        InitAfter?.Invoke();
                    }
                    else
                    {
                        // The cast throws unless the service entity collection is a
                        // List<ServiceFileinfo>; the guids reset local defaults before local
                        // records are loaded.
                        string[] guids = ((List<ServiceFileinfo>)ret.Retdata.ServicefileinfosEntity).Select(x => x.Guid).ToArray();
                        SaveYunHandleUtils.ResetDefault(guids);
                        var obs = SaveDataInit.DbServiceMoel.LoadServiceFileInfos();
                        // Local item i is paired with server entry i for Guid and VersionTag, so
                        // this relies on the loaded records matching the server list in order and
                        // count; directory items skip the pairing through continue.
                        for (int i = 0; i < obs.Count; i++)
                        {
                            var item = obs[i];
                            if (item.IsDir)
                            {
                                continue;
                            }
                            // item is declared inside the loop body, so each task captures its own
                            // record; the revision comparisons run in parallel and only write
                            // Status.
                            lisTask.Add(Task.Factory.StartNew(() =>
                            {
                                if (SaveYunHandleUtils.CompareRv(item))
                                {
                                    item.Status = SaveYunHandleUtils.StatusChanged;
                                }
                                else
                                {
                                    item.Status = SaveYunHandleUtils.StatusSame;
                                }
                            }));
                            item.Guid = guids[i];
                            item.VersionTag = ret.Retdata.ServicefileinfosEntity[i].VersionTag;
                            // A record whose server parent differs from its OwningId is moved to
                            // the front of the list.
                            if (ret.Retdata.ServicefileinfosEntity[i].ParentId != item.OwningId)
                            {
                                obs.Remove(item);
                                obs.Insert(0, item);
                            }
                        }
                        // Waiting here ensures every Status is set before the records are saved
                        // and shown.
                        Task.WaitAll(lisTask.ToArray());
                        SaveYunHandleUtils.SaveServieFileInfos(obs);
                        foreach (var item in obs)
                        {
                            ObsServiceFileInfos.Add(item);
                        }
                        // Restoring expansion and selection, and selecting the first top-level
                        // node, are handed to ChangedUI rather than done inline.
                        ObsServiceFileInfos.ChangedUI(() =>
                        {
                            ExpandAndSelect(ObsServiceFileInfos, saveExpands, saveSelects);
                            SelectServiceFileinfo = ObsServiceFileInfos[0];
                        });
                        InitAfter?.Invoke();
                    }
                });

            }
            else
            {   //取出本地已经发布的file
                // The service list fetched above is not used here; the tree comes from locally
                // saved records.
                ObsServiceFileInfos.AddRange(SaveYunHandleUtils.LoadLocalServiceFileInfos());
                InitAfter?.Invoke();
            }
        }

        /// <summary>
        /// Only top-level nodes are visited: each directory is first expanded with its subtree,
        /// then IsExpanded and IsSelected are overwritten from the saved ids, and a node that ends
        /// up expanded gets its subtree expanded again, so a collapsed directory still leaves its
        /// descendants expanded.
        /// </summary>
        private void ExpandAndSelect(ObservableCollection<ServiceFileinfo> obsServiceFileInfos, List<int> saveExpands, List<int> saveSelects)
        {
            foreach (var item in obsServiceFileInfos)
            {
                // 如果有建目录 则展开 不然 无法点击.
                if (item.IsDir)
                {
                    ExpandFile(item, true);
                }
                item.IsExpanded = saveExpands.Contains(item.TemplateDir.Id);
                item.IsSelected = saveSelects.Contains(item.TemplateDir.Id);
                if (item.IsExpanded)
                {
                    ExpandFile(item, true);
                }
            }
        }

        /// <summary>
        /// Walks the tree depth first, recursing only into directories, and records TemplateDir.Id
        /// of every expanded or selected node; a null collection adds nothing.
        /// </summary>
        private void SaveExpand(ObservableCollection<ServiceFileinfo> obsServiceFileInfos, List<int> saveExpands, List<int> saveSelects)
        {
            if (obsServiceFileInfos == null)
            {
                return;
            }
            foreach (var item in obsServiceFileInfos)
            {
                if (item.IsExpanded)
                {
                    saveExpands.Add(item.TemplateDir.Id);
                }
                if (item.IsSelected)
                {
                    saveSelects.Add(item.TemplateDir.Id);
                }
                if (item.IsDir)
                {
                    SaveExpand(item.ObsChild, saveExpands, saveSelects);
                }
            }
        }
        /// <summary>
        /// Listing of the local folder chosen for upload; upload-select and downloads rebuild it.
        /// </summary>
        public ObservableCollection<FileInfomation> ObsFiles { get; set; } = new ObservableCollection<FileInfomation>();

        /// <summary>
        /// Top-level service nodes; nested ones live in each node's ObsChild, which SaveExpand and
        /// ExpandFile walk.
        /// </summary>
        public ObservableCollection<ServiceFileinfo> ObsServiceFileInfos { get; set; } = new ObservableCollection<ServiceFileinfo>();
        public ServiceFileinfo SelectServiceFileinfo { get; set; }

        /// <summary>
        /// CurrentSeviceDir follows the selection only when the selected node is a directory; a
        /// selected file or no selection clears it.
        /// </summary>
        private void SetCurrentDir()
        {
            if (SelectServiceFileinfo != null)
            {
                if (SelectServiceFileinfo.IsDir)
                {   // 当前如果发现是目录情况下 就返回
                    CurrentSeviceDir = SelectServiceFileinfo;
                }
                else
                {   // 如果不是目录 清空当前当前目录
                    CurrentSeviceDir = null;
                }
            }
            else
            {   // 为null时
                CurrentSeviceDir = null;
            }
        }
        /// <summary>
        /// 当前的服务发布目录
        /// </summary>
        public ServiceFileinfo CurrentSeviceDir { get; set; }

        /// <summary>
        /// The local item chosen for upload; while null, CanExecuteCmdUploadYun returns false.
        /// </summary>
        public FileInfomation CurrentFileInfomation { get; set; } = null;
        public DelegateCommand CmdUploadYun { get; }
        /// <summary>
        /// The selected local folder goes under the selected service folder. Any exception is
        /// logged and the busy flag is always cleared.
        /// </summary>
        private void ExecuteCmdUploadYun()
        {  //发布上传 的 模板文件夹
            IsBusy = true;
            try
            {
                RetTemplateList retTemplateList = SaveYunHandleUtils.InitUploadInfo(CurrentFileInfomation);
                //如是选择的是文件夹
                if (CurrentFileInfomation.IsDir)
                {   // 发布目录下的所有文件
                    Upload(retTemplateList, CurrentSeviceDir.TemplateDir.Id);
                }
                else
                {

                    //如果你选择的是 一个文件
                    string rootPath = SaveYunHandleUtils.GetTemplateDirRootPath();
                    // For a single file the parent id is the hash code of the template root path
                    // string, the same hashing initSun uses for folder ids.
                    int pId = rootPath.GetHashCode();
                    Upload(retTemplateList, pId);
                }

            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs the upload between showing and closing WinLoading, so the loading window is gone
        /// before any result handler shows a dialog; on success the returned guid map updates local
        /// records and the tree reloads without the empty-list toast.
        /// </summary>
        private void Upload(RetTemplateList retTemplateList, int parentId)
        {
            WinLoading.IsShowLogin = false;
            WinLoading.Show();
            var result = retTemplateList.SubUploadSyncTemplateDir(StrUtils.GetGuid(), parentId);
            WinLoading.Close();
            result.HandleRetFailed(retcode => { MessageUtils.ShowDialog("网络问题,上传失败!!!"); });
            result.HandleRetNoAccess(retcode => { MessageUtils.ShowDialog("你没有对发布中心访问的权限"); });
            result.HandleRetOk(retcode =>
            {   // 更新数据库的服务数据
                var dicSguids = retcode.Retdata.DicGuids;
                SaveYunHandleUtils.RefreshLocalServiceInfos(dicSguids);
                InitServiceTemplates(null, false);
            });
            ProcessUserRetcode(result);
        }

        /// <summary>
        /// Upload needs login, the right role, a chosen local item that is a folder and a current
        /// service directory.
        /// </summary>
        private bool CanExecuteCmdUploadYun()
        {
            if (!IsLogin())
            {
                return false;
            }
            if (!IsRoleRight())
            {
                return false;
            }
            if (CurrentFileInfomation == null)
            {
                return false;
            }
            if (CurrentSeviceDir == null)
            {
                return false;
            }
            if (!CurrentFileInfomation.IsDir)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Index 0 of TemplatedirEntitys is an empty placeholder for the uploaded folder itself;
        /// InitTemplateDirAndFiles fills it and appends parent and subfolder entities after it.
        /// </summary>
        private RetTemplateList InitUploadInfo(FileInfomation currentFileInfomation, bool IsUploadSelect = false)
        {
            RetTemplateList retTemplateList = new RetTemplateList();
            retTemplateList.TemplatedirEntitys = new List<TemplatedirEntity>();
            retTemplateList.TemplatedirEntitys.Add(new TemplatedirEntity());
            InitTemplateDirAndFiles(retTemplateList, currentFileInfomation, IsUploadSelect);
            return retTemplateList;
        }

        /// <summary>
        /// The null-coalescing keeps TemplatedirEntitys non-null, but both branches still read
        /// index 0, so callers must supply the placeholder that InitUploadInfo adds.
        /// </summary>
        private void InitTemplateDirAndFiles(RetTemplateList retTemplateList, FileInfomation fileInfomation, bool IsUploadSelect = false)
        {
            List<TemplatedirEntity> listTemplateDirs = retTemplateList.TemplatedirEntitys ?? new List<TemplatedirEntity>();
            retTemplateList.TemplatedirEntitys = listTemplateDirs;
            if (IsUploadSelect)
            {   // 直接目录下选择..
                // A selected upload hangs files straight under the placeholder, which keeps no
                // name or parent id.
                initSun(retTemplateList, fileInfomation, retTemplateList.TemplatedirEntitys[0]);
            }
            else
            {
                // 这个是这级目录
                // 这个是上一级
                var cDir = CurrentSeviceDir.TemplateDir;
                // The entity name is the folder path after the service directory's path; for
                // service path C:\t and folder C:\t\web the name is \web, leading separator
                // included.
                string name = fileInfomation.Path.Substring(cDir.Path.Length);
                retTemplateList.TemplatedirEntitys[0].Name = name;
                retTemplateList.TemplatedirEntitys[0].VersionTag = DateTime.Now.ToString();
                // InitParent appends one entity per path segment and returns the id of the
                // deepest, which becomes the placeholder's parent.
                int pId = InitParent(listTemplateDirs, fileInfomation);
                retTemplateList.TemplatedirEntitys[0].ParentId = pId;
                initSun(retTemplateList, fileInfomation, retTemplateList.TemplatedirEntitys[0]);
            }
        }

        /// <summary>
        /// The item itself is added as a file entry against the given entity; for a folder, each
        /// subfolder gets a new entity whose ParentId is the hash code of this folder's path and is
        /// recursed into, while its files are added against the same entity as the folder.
        /// </summary>
        private void initSun(RetTemplateList retTemplateList, FileInfomation fileInfomation, TemplatedirEntity templateParentDirEntity)
        {
            AddFileinfomationToTemplatedirEntity(retTemplateList, fileInfomation, templateParentDirEntity);
            if (fileInfomation.IsDir)
            {
                int parentId = fileInfomation.Path.GetHashCode();
                foreach (var item in fileInfomation.ListFileInfomations)
                {
                    if (item.IsDir == true)
                    {
                        TemplatedirEntity templatedirEntity = new TemplatedirEntity();
                        templatedirEntity.Name = item.Name;
                        templatedirEntity.ParentId = parentId;
                        templatedirEntity.VersionTag = DateTime.Now.ToString();
                        item.TemplatedirEntity = templatedirEntity;
                        retTemplateList.TemplatedirEntitys.Add(templatedirEntity);
                        initSun(retTemplateList, item, templatedirEntity);
                    }
                    else
                    {
                        AddFileinfomationToTemplatedirEntity(retTemplateList, item, templateParentDirEntity);
                    }
                }
            }
        }

        /// <summary>
        /// Hands the item to DirUtils.Copy toward the local cache directory, stores FileMd5 of it
        /// in Hashs, and sets RelativePath to "." plus the parent entity's path relative to the
        /// template root; the file list is created on first use.
        /// </summary>
        private void AddFileinfomationToTemplatedirEntity(RetTemplateList retTemplateList, FileInfomation fileInfomation, TemplatedirEntity templateParentDirEntity)
        {
            if (retTemplateList.ListFiles == null)
            {
                retTemplateList.ListFiles = new List<TemplatefilesEntity>();
            }
            TemplatefilesEntity relative = new TemplatefilesEntity();
            relative.FileName = fileInfomation.Name;
            DirUtils.Copy(fileInfomation.Path, SaveYunHandleUtils.GetLocalGetCacheDir(), false, relative.FileName);
            relative.Hashs = RetTemplateList.FileMd5(fileInfomation.Path);
            // IsFile is false for folders, since initSun also registers each folder through this
            // method.
            relative.IsFile = fileInfomation.IsDir == false;
            relative.RelativePath = "." + DirUtils.GetWindowsRelativePath(SaveYunHandleUtils.GetTemplateDirRootPath(), templateParentDirEntity.GetPathString()); ;
            // VersionTag and the other timestamps here are DateTime.Now formatted by the current
            // culture, so their text differs between machines with different settings.
            relative.VersionTag = DateTime.Now.ToString();
            relative.VersionId = 0;
            retTemplateList.ListFiles.Add(relative);
        }

        /// <summary>
        /// Builds one entity per segment of the path below the service directory, chaining ParentId
        /// from 0 for the first segment to each previous id, and returns the last id, or 0 when
        /// there are no segments.
        /// </summary>
        private int InitParent(List<TemplatedirEntity> listTemplateDirs, FileInfomation fileInfomation)
        {
            string cDir = CurrentSeviceDir.TemplateDir.Path;
            string cSub = fileInfomation.Path.Substring(cDir.Length);
            List<string> subDirs = cSub.Split('\\').ToList();     //["\\web","","daa",""]
            // List.Remove drops only the first empty string, so a remainder that starts with a
            // separator loses its leading empty segment while a trailing separator still leaves an
            // empty one.
            subDirs.Remove("");                              // ["\\web","daa"]
            string parentSubDirPath = cDir;
            int lastId = 0;
            foreach (var item in subDirs)
            {  //["\\web","daa"]
                TemplatedirEntity templatedirEntity = new TemplatedirEntity();
                templatedirEntity.Name = item;
                templatedirEntity.VersionTag = DateTime.Now.ToString();
                templatedirEntity.CreateTime = DateTime.Now;
                templatedirEntity.ParentId = lastId;
                // Ids hash the accumulated path: for service path C:\t and segments web, daa the
                // ids come from C:\t\web and C:\t\web\daa; under the root directory (Id -1) only
                // the segment name is hashed.
                int id = (parentSubDirPath += "\\" + item).GetHashCode();
                if (CurrentSeviceDir.TemplateDir.Id == -1)
                {  //如果是在  service_root  //c:/***/service_root
                    id = item.GetHashCode();
                }
                lastId = id;
                templatedirEntity.Id = id;
                listTemplateDirs.Add(templatedirEntity);
            }
            return lastId;
        }
        #region 目录命令
        public DelegateCommand CmdExpandAll { get; }
        private void ExecuteCmdExpandAll()
        {   // 因为它不更新缓存 可以
            foreach (var item in ObsServiceFileInfos)
            {
                ExpandFile(item, true);
            }
        }

        public DelegateCommand CmdExpandCurrent { get; }
        private void ExecuteCmdExpandCurrent()
        {
            // Expands or collapses only CurrentSeviceDir's subtree; with no current directory
            // ExpandFile does nothing.
            ExpandFile(CurrentSeviceDir, true);
        }

        public DelegateCommand CmdShrinkAll { get; }
        private void ExecuteCmdShrinkAll()
        {
            foreach (var item in ObsServiceFileInfos)
            {
                ExpandFile(item, false);
            }
        }

        public DelegateCommand CmdShrinkCurrent { get; }
        private void ExecuteCmdShrinkCurrent()
        {
            ExpandFile(CurrentSeviceDir, false);
        }
        #endregion

        public DelegateCommand<string> CmdDelete { get; }
        private void ExecuteCmdDelete(string paremeter)
        {
            // Only the "Yun" parameter acts; any other value does nothing.
            switch (paremeter)
            {
                case "Yun":
                    DeleteYun(); break;
            }
        }

        /// <summary>
        /// Requires a non-null CurrentSeviceDir. A nested directory's subtree is removed from its
        /// parent's children and from local records in one batch; a top-level one has each subtree
        /// node deleted from local records singly before the node leaves ObsServiceFileInfos.
        /// </summary>
        private void DeleteLocal()
        {
            var dir = CurrentSeviceDir;
            ServiceFileinfo parent = dir.ParentSdir();
            if (parent != null)
            {   // 如果在子父集合中 向上返回一级
                ObservableCollection<ServiceFileinfo> obsServiceFilesSub = new ObservableCollection<ServiceFileinfo>();
                dir.SubTw((local) => { obsServiceFilesSub.Add(local); });  // 获取影响的父集合 要删除的
                parent.ObsChild.RemoveRange(obsServiceFilesSub);
                SaveYunHandleUtils.DeleteFilesFromLocalServiceFile(obsServiceFilesSub);
            }
            else
            {//直接是在 ServiceFileinfos 集合中 就从它裁剪.
                dir.SubTw((local) =>
                {
                    SaveYunHandleUtils.DeleteFilesFromLocalServiceFile(new ObservableCollection<ServiceFileinfo>() { local });
                });  //局局部本地完成 从数据结构中全部干掉
                ObsServiceFileInfos.Remove(dir);
            }
        }
        /// <summary>
        /// Deletes the current directory on the service. On success its subtree leaves the tree and
        /// the local records.
        /// </summary>
        private void DeleteYun()
        {
            ServiceFileinfo serviceFileinfo = CurrentSeviceDir;
            RetCode hwr = SaveYunHandleUtils.DeleteYun(serviceFileinfo);
            // The callback re-reads CurrentSeviceDir rather than using serviceFileinfo, and skips
            // all local cleanup when it is null.
            HandelResponse(hwr, (retcode) =>
            {
                //得到父目录
                ServiceFileinfo currentSeviceDir = CurrentSeviceDir;
                if (currentSeviceDir != null)
                {   //递归设置他 以及他的子 的guid 为空.
                    DeleteLocal();
                    // Selection is cleared before the subtree's Guid values are nulled; the
                    // captured local variable still reaches the removed nodes.
                    SelectServiceFileinfo = null;
                    currentSeviceDir.SubTw((local) => local.Guid = null);
                    NoticationSuccess("删除成功");
                    SaveYunHandleUtils.RefreshStatus(null);
                }
            });
        }

        /// <summary>
        /// The parameter is ignored; deleting needs login, role and a current service directory.
        /// </summary>
        private bool CanExecuteCmdDelete(string paremeter)
        {
            if (!IsLogin())
            {
                return false;
            }
            if (!IsRoleRight())
            {
                return false;
            }
            ServiceFileinfo serviceFileinfo = CurrentSeviceDir;
            if (serviceFileinfo == null)
            {
                return false;
            }
            return true;
        }

        public DelegateCommand CmdUploadYunSelect { get; }
        private void ExecuteCmdUploadYunSelect()
        {   //选择发布本地
            IsBusy = true;
            // The chosen folder is listed into ObsFiles; the retry below asks again.
            string rootpath = ChooseFolder();
            if (rootpath == null)
            {
                IsBusy = false;
                return;
            }
            rootpath = RegexUtils.HandlePath(rootpath + "/");
            lock (ObsFiles)
            {
                DirUtils.CreateFileList(rootpath, ObsFiles);
            }
            // 如果目录为0 试着初始化目录
            if (ObsServiceFileInfos.Count == 0)
            {
                InitServiceTemplates(() => ExecuteCmdUploadYunSelect());
                return;
            }
            try
            {
                #region init
                // A synthetic root folder item wraps the listing: name from the folder, operation
                // mark "＋", and template type c#, which is copied to the top-level entries only.
                var fileInfomation = new FileInfomation();
                fileInfomation.Name = new DirectoryInfo(rootpath).Name;
                fileInfomation.FileOpereteType = "＋";
                fileInfomation.IsDir = true;
                fileInfomation.Path = rootpath;
                fileInfomation.TemplateType = "c#";
                fileInfomation.ListFileInfomations = ObsFiles.ToList();
                #endregion
                fileInfomation.ListFileInfomations.ForEach((item) => { item.TemplateType = fileInfomation.TemplateType; });
                RetTemplateList retTemplateList = SaveYunHandleUtils.InitUploadInfo(fileInfomation);
                // With no current service directory the upload goes under -1, the id the root
                // directory uses.
                var result = retTemplateList.SubUploadSyncTemplateDir(StrUtils.GetGuid(), CurrentSeviceDir?.TemplateDir.Id ?? -1);
                result.HandleRetFailed(retcode => { MessageUtils.ShowDialog("网络问题,发布失败!!!"); });
                result.HandleRetNoAccess(retcode => { MessageUtils.ShowDialog("你没有对发布中心访问的权限"); });
                // On success the returned guid map updates local records and the tree reloads
                // without the empty-list toast, as in Upload.
                result.HandleRetOk(retcode =>
                               {   // 更新数据库的服务数据
                                   var dicSguids = retcode.Retdata.DicGuids;
                                   SaveYunHandleUtils.RefreshLocalServiceInfos(dicSguids);
                                   InitServiceTemplates(null, false);
                               });
                ProcessUserRetcode(result);
                // Status refresh runs whatever the upload outcome.
                SaveYunHandleUtils.RefreshStatus(null);
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private bool CanExecuteCmdUploadYunSelect()
        {

            if (!IsLogin())
            {
                return false;
            }
            if (!IsRoleRight())
            {
                return false;
            }
            // Upload-select stays disabled until ObsFiles holds entries, although the command
            // itself is what lists the chosen folder into ObsFiles.
            if (ObsFiles.Count == 0)
            {
                return false;
            }
            return true;
        }


        #region 创目录
        public DelegateCommand<string> CmdNewDir { get; }

        /// <summary>
        /// "RandomNumber" refreshes the tree and re-runs this command with the default case after
        /// it. The default case asks for the name of a new folder under the selected service
        /// directory.
        /// </summary>
        private void ExecuteCmdNewDir(string parameter)
        {
            switch (parameter)
            {
                case "RandomNumber":
                    // 刷新重建了目录树，清掉了选择：刷新后按编号重新选中原来的目录
                    var dirId = CurrentSeviceDir?.Id;
                    RefreshFoloer(() =>
                    {
                        SelectServiceFileinfo = dirId == null ? null : ServiceFileinfo.GetServiceDirById(ObsServiceFileInfos, dirId.Value);
                        ExecuteCmdNewDir(null);
                    });

                    break;
                default:
                    ServiceFileinfo serviceFileinfo = CurrentSeviceDir;
                    if (serviceFileinfo != null)
                    { // 这个代表用户没有设置本地发布目录 
                      //每次添加节点时 检查是否是目录 是目录 检查 version_tag 是否未空 可能正在上传未提交.

                        //  // 用户没有设置目录可上传 他现在可能正在上传 选择本地示范...
                        if (serviceFileinfo.IsDir && string.IsNullOrEmpty(serviceFileinfo.VersionTag))
                        {
                            ToastNotificationHelper.ShowDefaultDialogWarning("你没有设置本地目录,禁止新增目录");
                            return;
                        }
                        // Only a directory with an empty VersionTag is blocked above; files and
                        // tagged directories reach AddOrModifyYunDir.
                        AddOrModifyYunDir(serviceFileinfo, false);
                        serviceFileinfo.IsSelected = true;
                        serviceFileinfo.IsExpanded = true;
                    }
                    else
                    {
                        MessageUtils.ShowDialog("当前没有过选中目录,可复制一行,或在开始上传本地中选择");
                        return;
                    }
                    break;
            }
        }

        /// <summary>
        /// Reloads the tree with message boxes on and runs refreshAfter once it is built.
        /// </summary>
        private void RefreshFoloer(Action refreshAfter)
        {
            InitServiceTemplates(refreshAfter);
        }

        /// <summary>
        /// Login and role are checked only for "RandomNumber"; every parameter needs a current
        /// service directory.
        /// </summary>
        private bool CanExecuteCmdNewDir(string parameter)
        {
            if (parameter == "RandomNumber")
            {
                if (!IsLogin())
                {
                    return false;
                }
                if (!IsRoleRight())
                {
                    return false;
                }
            }
            ServiceFileinfo serviceFileinfo = CurrentSeviceDir;
            if (serviceFileinfo == null)
            {
                return false;
            }
            return true;
        }
        #endregion

        public DelegateCommand CmdDownLoadLocalSelect { get; }

        /// <summary>
        /// Download needs login and a current service directory that is selected and a folder;
        /// unlike upload it does not check the role.
        /// </summary>
        private bool CanCmdDownLoadLocalSelect()
        {
            if (!IsLogin())
            {
                return false;
            }
            //允许本地发布目录 ==true;
            var serviceFileinfo = CurrentSeviceDir;
            if (serviceFileinfo != null)
            {
                if (!serviceFileinfo.IsSelected)
                {   //必须为真才能支持
                    return false;
                }
                if (!serviceFileinfo.IsDir)
                {   //必须为真才能支持
                    return false;
                }

            }
            else
            {  //发现如果为false  cancel
                return false;
            }

            return true;
        }
        /// <summary>
        /// Binds the download command as the shared current command, then stores the chosen folder
        /// as the directory's local path before downloading. A cancelled dialog changes nothing.
        /// </summary>
        private void ExecuteCmdDownLoadLocalSelect()
        {
            //关联下载指令
            App.I.Resources["CurrentUseCommand"] = CmdDownloadSelect;
            // The CurrentUseCommand binding above is set before this dialog, so it stays in place
            // even when the dialog is cancelled.
            System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
            if (folder.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            string dir = folder.SelectedPath;
            ServiceFileinfo serviceFileinfo = CurrentSeviceDir;
            if (serviceFileinfo != null)
            {
                serviceFileinfo.TemplateDir.Path = dir;
                SaveYunHandleUtils.SaveServiceFileinfo(serviceFileinfo);
            }
            else
            {  //发现如果为false  cancel
                return;
            }
            ExecuteCmdDownloadSelect();
        }


        public DelegateCommand CmdModifySeviceDir { get; }

        /// <summary>
        /// Same folder choice and save as ExecuteCmdDownLoadLocalSelect, without binding the shared
        /// command or downloading.
        /// </summary>
        private void ExecuteCmdModifySeviceDir()
        {
            System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
            if (folder.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            string dir = folder.SelectedPath;
            ServiceFileinfo serviceFileinfo = CurrentSeviceDir;
            if (serviceFileinfo != null)
            {
                serviceFileinfo.TemplateDir.Path = dir;
                SaveYunHandleUtils.SaveServiceFileinfo(serviceFileinfo);
            }
            else
            {  //发现如果为false  cancel
                return;
            }
        }

        /// <summary>
        /// Unlike the download checks, changing the directory also needs the right role.
        /// </summary>
        private bool CanExecuteCmdModifySeviceDir()
        {
            if (!IsLogin())
            {
                return false;
            }
            if (!IsRoleRight())
            {
                return false;
            }
            //允许本地发布目录 ==true;
            var serviceFileinfo = CurrentSeviceDir;
            if (serviceFileinfo == null)
            {
                return false;
            }
            if (!serviceFileinfo.IsSelected)
            {   //必须为真才能支持
                return false;
            }
            if (!serviceFileinfo.IsDir)
            {   //必须为真才能支持
                return false;
            }
            return true;
        }

        public DelegateCommand CmdDownloadSelect { get; }

        /// <summary>
        /// Any exception from the download or the disk writes is reported as a missing directory;
        /// RefreshStatus runs after Download returns.
        /// </summary>
        private void ExecuteCmdDownloadSelect()
        {
            IsBusy = true;
            try
            {
                Download((dicDownloads) =>
                {
                    // An empty TemplateDir.Path falls back to defaultTemplateDir for writing, but
                    // the file lists below are rebuilt from TemplateDir.Path as it stands after
                    // WriteToDisk.
                    string rootpath = string.IsNullOrEmpty(CurrentSeviceDir.TemplateDir.Path) ? defaultTemplateDir : CurrentSeviceDir.TemplateDir.Path;
                    SaveYunHandleUtils.WriteToDisk(CurrentSeviceDir, dicDownloads, rootpath);
                    DirUtils.CreateFileList(CurrentSeviceDir.TemplateDir.Path, CurrentSeviceDir);
                    DirUtils.CreateFileList(CurrentSeviceDir.TemplateDir.Path, ObsFiles);
                    // The status text marks the directory as downloaded before the record is
                    // saved.
                    CurrentSeviceDir.Status = "已下载";
                    SaveYunHandleUtils.SaveServiceFileinfo(CurrentSeviceDir);
                });
                SaveYunHandleUtils.RefreshStatus(null);
            }
            catch (Exception ex)
            {
                MessageUtils.ShowDialog("你没有设置目录无法下载,请修改目录");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The root directory (Id -1) downloads the whole api/Resource set; any other directory
        /// appends "/" and its Guid. The callback gets a map of keys to file bytes.
        /// </summary>
        private void Download(Action<Dictionary<string, byte[]>> callcack)
        {
            if (CurrentSeviceDir.TemplateDir.Id == -1)
            {   //直接下载全部 ok
                SaveYunHandleUtils.GetHandle().WebSupport.GetDownload(SaveYunHandleUtils.GetHandle().WebSupport.GetUrl("api/Resource"), (dic) =>
                {
                    callcack?.Invoke(dic);
                });
            }
            else
            {   // /api/resource/dir/guid   //下模板文件,xml文件
                SaveYunHandleUtils.GetHandle().WebSupport.GetDownload(SaveYunHandleUtils.GetHandle().WebSupport.GetUrl("api/Resource") + "/" + CurrentSeviceDir.Guid, (dic) =>
                {
                    callcack?.Invoke(dic);
                });
            }
        }

        /// <summary>
        /// match and dir read TemplateDir.Path before the loop because GetToPath may reassign it;
        /// dir then becomes the prefix cut from each downloaded key.
        /// </summary>
        private void WriteToDisk(ServiceFileinfo serviceFileinfo, Dictionary<string, byte[]> dicDownloads, string rootpath, bool isSysnc)
        {
            var match = serviceFileinfo.TemplateDir.Path;  // 设置默认的
            var dir = serviceFileinfo.TemplateDir.Path;     // 保存发布目录对应到的ftp 真实目录
            foreach (var item in dicDownloads.Keys)
            {
                var val = dicDownloads[item];
                // GetToPath is called for every key, so the directory paths, url strings and path
                // set are recomputed and saved once per file.
                string toPath = GetToPath(serviceFileinfo, rootpath);
                string relativePath = item.Replace("$", "/");
                // The key ending in def replaces the prefix, so keys after it are cut by its
                // length and keys before it by the directory path's length; a key shorter than the
                // prefix makes Substring throw.
                if (relativePath.EndsWith("def"))
                {
                    dir = relativePath;  //因为把xml文件放在第一位 ..这样发现时xml文件时拿出来前置 以为查一次就可以了.
                }
                var path = relativePath.Substring(dir.Length);
                string filePath = toPath + path;
                // Entries whose target resolves outside toPath are logged and skipped, so a key
                // whose relative part climbs out with .. is not written.
                if (!IsInsideDir(toPath, filePath))
                {
                    LoggerHelper.Info("skip " + item);
                    continue;
                }
                // 修复一个bug 当存放的以文件形式 文件位置不存
                DirUtils.CreateByWindwosFileSystem(filePath);
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                File.WriteAllBytes(filePath, val);
            }

            // 调整主从机 sjuhube 这文件夹属性， 和同步根服务
            if (isSysnc)
            {   // 匹配 sjuhube 更名文件夹
                // In the synced case, Guid.txt files under rootpath plus the last segment of dir
                // are copied back into dir at the same relative path, then the whole rootpath is
                // deleted.
                DirUtils.CreateByWindwosFileSystem(defaultTemplateDir);
                //保存要保留guid文件, 选择的文件 而不是根目录（键里的"$"已换成"/"，路径以"/"分隔）
                var rootDir = dir.Substring(0, dir.LastIndexOf("/"));
                // For dir x/y/z, rootDir is x/y and lasterDir is /z, so templateFileDir is
                // rootpath/z and saveDir is x/y/z; a dir without "/" makes Substring throw.
                var lasterDir = dir.Substring(rootDir.Length);

                var templateFileDir = rootpath + lasterDir;
                var saveDir = rootDir + lasterDir;

                string newRootDir = rootpath + lasterDir;
                IEnumerable<string> filePaths = DirUtils.GetFileList(newRootDir, (dirInfo) =>
                {
                    return dirInfo.Name == "Guid.txt";
                }, (dirInfo) => false);

                foreach (var item in filePaths)
                {
                    // The lookbehind keeps the part of the path after templateFileDir, starting
                    // with "/"; Regex.Escape stops dots and brackets in the path from acting as
                    // regex syntax.
                    string relativePath = RegexUtils.GetRegexAsSubGroup(item, @"(?<=" + Regex.Escape(templateFileDir) + @")/.*");
                    var backfill = saveDir + relativePath;
                    LoggerHelper.Info("item " + item);
                    LoggerHelper.Info("backfill " + backfill);
                    File.Copy(item, backfill, true);
                }
                DirUtils.DeleteWithWindwosFileSystem(rootpath);
            }
            else
            {   // 再未同步情况下 可以使用这种方式 改发布目录到 发布目录
                DirUtils.CreateByWindwosFileSystem(match);
                // The window's defaultTemplateDir is the template root: this branch stages in a folder of its own,
                // which starts with what was just written, so rootpath gets back the download with the kept Guid.txt files.
                var defaultTemplateDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                DirUtils.CopyFolder(rootpath, defaultTemplateDir, true);
                //保存要保留guid文件
                IEnumerable<string> filePaths = DirUtils.GetFileList(dir, (dirInfo) =>
                {
                    return dirInfo.Name == "Guid.txt";
                }, (dirInfo) => false);

                // Guid.txt files found under dir are copied into the staging folder at the same
                // relative path, overwriting what was written there.
                foreach (var item in filePaths)
                {
                    string relativePath = RegexUtils.GetRegexAsSubGroup(item, @"(?<=" + Regex.Escape(dir) + @")/.*");
                    var backfill = defaultTemplateDir + relativePath;
                    LoggerHelper.Info("item " + item);
                    LoggerHelper.Info("backfill " + backfill);
                    File.Copy(item, backfill, true);
                }
                // rootpath is then emptied by deleting and recreating it, refilled from the
                // staging folder, and the staging folder removed.
                DirUtils.CreateByWindwosFileSystem(match);
                DirUtils.DeleteWithWindwosFileSystem(rootpath);
                DirUtils.CreateByWindwosFileSystem(rootpath);
                DirUtils.CopyFolder(defaultTemplateDir, rootpath, true);
                DirUtils.DeleteWithWindwosFileSystem(defaultTemplateDir);
            }
        }

        /// <summary>
        /// Resolves both paths and compares the prefix case-insensitively after giving the base
        /// exactly one trailing separator: with base C:\out, C:\out\a.txt passes, while
        /// C:\outer\a.txt and C:\out\..\a.txt fail. An empty base resolves to the current
        /// directory.
        /// </summary>
        private static bool IsInsideDir(string baseDir, string filePath)
        {
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 数据库服务文件更新到路径,并更新到loacl的md5
        /// 获取发布要拷贝的目录
        /// </summary>
        /// <param name="serviceFileinfo"></param>
        /// <param name="rootPath"></param>
        /// <returns></returns>
        private string GetToPath(ServiceFileinfo serviceFileinfo, string rootPath)
        {   // 127/directory/guid  
            // Root directory (Id -1): files go to rootPath/Guid, and TemplateDir.Path is set to
            // that folder only when it is newly created.
            string dir = serviceFileinfo.Guid;
            if (!Directory.Exists(rootPath))
            {
                Directory.CreateDirectory(rootPath);
            }
            HashSet<string> lisGetMd5s = new HashSet<string>();
            if (serviceFileinfo.TemplateDir.Id == -1)
            {   // 全部
                string yang = rootPath + "/" + dir;
                if (!Directory.Exists(yang))
                {  //因为如果用户设置本地发布目录 直接回写文件 会引起文件夹不存在   
                    Directory.CreateDirectory(yang);
                    serviceFileinfo.TemplateDir.Path = yang;
                }
                // FuctionMd5 receives the set of file paths relative to the directory, not hashes,
                // before the record is saved.
                IntMd5s(serviceFileinfo, lisGetMd5s);
                serviceFileinfo.FuctionMd5 = lisGetMd5s;
                SaveYunHandleUtils.SaveServiceFileinfo(serviceFileinfo);
                return yang;
            }
            // 部分
            string path = serviceFileinfo.TemplateDir.Path;

            // 更新数据库的目录 以及url
            List<string> lisChildrenPath = new List<string>();
            // Subtree paths are sorted so parents, being prefixes, come before their children;
            // each is then cut by the directory's original path length.
            serviceFileinfo.SubTw((local) => { lisChildrenPath.Add(local.TemplateDir.Path); });
            lisChildrenPath.Sort();
            List<string> lisRelative = new List<string>();
            //先得父目录的相对路径
            foreach (var item in lisChildrenPath)
            {
                lisRelative.Add(item.Substring(path.Length)); //父为子的 前面相同部分
            }
            //在创建父目录的绝对路径
            foreach (var item in lisRelative)
            {
                //在子中找到父
                ServiceFileinfo cItem = null;
                // The lookup matches the original path plus the relative part; if several nodes
                // match, the last one visited wins.
                serviceFileinfo.SubTw((local) =>
                {
                    if (local.TemplateDir.Path == path + item)
                    {
                        cItem = local;
                    }
                });
                //service  \common\weui\new-app 
                string fullPath = rootPath + item;
                // Each node moves to rootPath plus its relative part, and its UrlStr joins the
                // Guid and the relative path with $; for guid g and relative \common\weui the url
                // is api/Resource/g$$common$weui.
                cItem.TemplateDir.Path = fullPath;     //赋值文件发布目录 名称是guid
                cItem.UrlStr = "api/Resource/" + dir + "$" + item.Replace("\\", "$"); // 修改访问路径名称 首位  加不加 "/" 是一样的
                if (!Directory.Exists(fullPath))
                {   //因为如果用户设置本地发布目录 直接回写文件 会引起文件夹不存在   
                    Directory.CreateDirectory(fullPath);
                }
            }
            IntMd5s(serviceFileinfo, lisGetMd5s);
            serviceFileinfo.FuctionMd5 = lisGetMd5s;
            SaveYunHandleUtils.SaveServiceFileinfo(serviceFileinfo);
            // The returned path is the directory's own TemplateDir.Path after the loop, which
            // reflects any reassignment made there.
            return serviceFileinfo.TemplateDir.Path;
        }

        /// <summary>
        /// Both branches add every non-folder file path with the directory's current
        /// TemplateDir.Path cut off; for C:\t and C:\t\a\b.cs the entry is \a\b.cs.
        /// </summary>
        private void IntMd5s(ServiceFileinfo serviceFileinfo, HashSet<string> lisGetMd5s)
        {
            if (serviceFileinfo.TemplateDir.Id == -1)
            {   // 当选择父目录是 ..路径不同
                foreach (var item in serviceFileinfo.TemplateDir.ObsFileInfos)
                {
                    if (!item.IsDir)
                    {
                        var fp = item.Path.Substring(serviceFileinfo.TemplateDir.Path.Length);
                        lisGetMd5s.Add(fp);
                    }
                }
                return;
            }
            serviceFileinfo.TemplateDir.ObsFileInfos.Where((item) => !item.IsDir).Each((item) =>
            {
                lisGetMd5s.Add(item.Path.Substring(serviceFileinfo.TemplateDir.Path.Length));
            });
        }

        /// <summary>
        /// Collects the same relative file paths as IntMd5s, but into a list.
        /// </summary>
        private void InitRelativePath(ServiceFileinfo serviceFileinfo, List<string> lisPaths)
        {
            var rootDir = serviceFileinfo.TemplateDir.Path;
            foreach (var file in serviceFileinfo.TemplateDir.ObsFileInfos)
            {
                if (file.IsDir == false)
                {
                    lisPaths.Add(file.Path.Substring(rootDir.Length));
                }
            }
        }

        /// <summary>
        /// Same rules as CanCmdDownLoadLocalSelect: login and a selected current folder, with no
        /// role check.
        /// </summary>
        private bool CanExecuteCmdDownloadSelect()
        {
            if (!IsLogin())
            {
                return false;
            }
            //允许本地发布目录 ==true;
            var serviceFileinfo = CurrentSeviceDir;
            if (serviceFileinfo != null)
            {
                if (!serviceFileinfo.IsSelected)
                {   //必须为真才能支持
                    return false;
                }
                if (!serviceFileinfo.IsDir)
                {   //必须为真才能支持
                    return false;
                }

            }
            else
            {  //发现如果为false  cancel
                return false;
            }
            return true;
        }
        #region 辅助命了

        //算法辅助命令:展开普通 暂时不设置 暂时可用.
        internal void ExpandFile(ServiceFileinfo fileInfomation, bool expanded)
        {
            // Sets IsExpanded on the node and all its descendants; a null node or one with no
            // children is left unchanged, so leaf nodes keep their previous state.
            if (fileInfomation == null || fileInfomation.ObsChild == null)
            {
                return;
            }
            if (fileInfomation.ObsChild.Count == 0)
            {
                return;
            }
            fileInfomation.IsExpanded = expanded;
            foreach (var item in fileInfomation.ObsChild)
            {
                ExpandFile(item, expanded);
            }
        }
        #endregion

        public DelegateCommand CmdRefresh { get; }
        /// <summary>
        /// Reloads the tree with the empty-list toast enabled and no follow-up action.
        /// </summary>
        private void ExecuteCmdRefresh()
        {
            InitServiceTemplates();
        }
    }
}
