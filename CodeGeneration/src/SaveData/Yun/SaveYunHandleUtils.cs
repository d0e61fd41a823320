using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DbModels;
using DbModels.NetWorks;
using DbModels.TemplateInfos;
using GalveLor;
using GalveLor.Entity;
using GalveLor.RetModels;
using LYPrism;
using Newtonsoft.Json;
using SaveData.BLL;
using SaveData.Helpers;
using SaveData.Model;

namespace SaveData.Yun
{
    /// <summary>
    /// 云同步：经YunSyncClient取得、上传、下载、删除云目录，本地保存云目录对应的本地目录
    /// </summary>
    public static class SaveYunHandleUtils
    {
        /// <summary>
        /// 本地数据库中的保存名
        /// </summary>
        const string SaveName = "YunSync";

        /// <summary>
        /// 云的根目录的Guid（服务上的目录0）
        /// </summary>
        public const string RootGuid = "d0";

        /// <summary>
        /// 同步状态
        /// </summary>
        public const string StatusSame = "已发布";
        public const string StatusChanged = "有更新";
        public const string StatusMissing = "未下载";

        static readonly GalveLorHandle handle = new GalveLorHandle();

        static YunSyncState _State;

        /// <summary>
        /// 上次建立的树
        /// </summary>
        static List<ServiceFileinfo> lastTree;

        /// <summary>
        /// 上次上传的目录：上传列表中的Id对应本地目录
        /// </summary>
        static Dictionary<int, string> lastUploadPaths = new Dictionary<int, string>();

        /// <summary>
        /// 本地保存的信息，第一次使用时从本地数据库读取
        /// </summary>
        static YunSyncState State
        {
            get
            {
                if (_State == null)
                {
                    var saved = new DicsBLL().GetModel(SaveName);
                    _State = saved == null ? new YunSyncState() : JsonConvert.DeserializeObject<YunSyncState>(saved.SaveContent);
                }
                return _State;
            }
        }

        static void Save()
        {
            new DicsBLL().dal.UpdateOrAddBySaveName(new DicsModel { SaveName = SaveName, SaveContent = JsonConvert.SerializeObject(State) });
        }

        public static GalveLorHandle GetHandle()
        {
            return handle;
        }

        /// <summary>
        /// 模板的根目录：打开的模板目录，没有时为自定义模版目录
        /// </summary>
        public static string GetTemplateDirRootPath()
        {
            return UserSetting.Instance.LastOpenDir ?? UserSetting.Instance.TemplateDir ?? InitDb.GetSavePath("Templates");
        }

        /// <summary>
        /// 上传前的本地缓存目录
        /// </summary>
        public static string GetLocalGetCacheDir()
        {
            return InitDb.GetSavePath("YunCache");
        }

        /// <summary>
        /// 服务上的Id：云的根目录为0
        /// </summary>
        public static int ServiceId(ServiceFileinfo serviceFileinfo)
        {
            return serviceFileinfo.Id < 0 ? 0 : serviceFileinfo.Id;
        }

        /// <summary>
        /// 向服务取得云目录和文件并保存；成功时DataObject为ServiceFileConfs（顶层为云的根目录）
        /// </summary>
        public static RetCode GetServiceFileConfs()
        {
            var ret = YunSyncClient.GetServieTemplateList();
            if (ret.IsSuccess())
            {
                State.LastList = (RetTemplateList)ret.Data;
                Save();
                ret.Data = new ServiceFileConfs { ServicefileinfosEntity = BuildTree() };
            }
            return ret;
        }

        /// <summary>
        /// 只保留这些云目录（及其下目录）对应的本地目录
        /// </summary>
        public static void ResetDefault(string[] guids)
        {
            var keep = new HashSet<string>();
            foreach (var top in BuildTree().Where(n => guids.Contains(n.Guid)))
            {
                top.SubTw(node => keep.Add(node.Guid));
            }
            foreach (var key in State.Paths.Keys.Where(k => !keep.Contains(k)).ToList())
            {
                State.Paths.Remove(key);
            }
            Save();
        }

        /// <summary>
        /// 按上次取得的云目录建立树
        /// </summary>
        public static IEnumerable<ServiceFileinfo> LoadLocalServiceFileInfos()
        {
            return BuildTree();
        }

        static List<ServiceFileinfo> BuildTree()
        {
            var root = new ServiceFileinfo(null, "我的云模板", false, -1)
            {
                Guid = RootGuid,
                VersionTag = "0",
                TemplateDir = new TemplatedirEntity { Id = -1, DirName = "我的云模板" }
            };
            root.TemplateDir.Path = State.Paths.GetValueOrDefault(RootGuid) ?? GetTemplateDirRootPath();
            AddChildren(root, 0);
            lastTree = new List<ServiceFileinfo> { root };
            RefreshStatus(null);
            return lastTree;
        }

        static void AddChildren(ServiceFileinfo parent, int pid)
        {
            foreach (var dir in (State.LastList.ListTemplateDirs ?? new List<TemplatedirEntity>()).Where(d => d.TemplateDirPid == pid).OrderBy(d => d.DirName))
            {
                var node = new ServiceFileinfo(parent, dir.DirName, false, dir.Id)
                {
                    Guid = "d" + dir.Id,
                    VersionTag = dir.Id.ToString(),
                    TemplateDir = dir,
                    ParentId = pid,
                    OwningId = pid
                };
                dir.Path = State.Paths.GetValueOrDefault(node.Guid) ?? DefaultPath(node);
                parent.ObsChild.Add(node);
                AddChildren(node, dir.Id);
            }
            foreach (var file in (State.LastList.ListTemplateFiles ?? new List<TemplatefilesEntity>()).Where(f => f.TemplatePid == pid).OrderBy(f => f.FileName))
            {
                parent.ObsChild.Add(new ServiceFileinfo(parent, file.FileName, true, file.Id)
                {
                    Guid = "f" + file.Id,
                    VersionTag = file.FileMd5,
                    TemplateDir = parent.TemplateDir,
                    TemplateFile = file,
                    ParentId = pid,
                    OwningId = pid
                });
            }
        }

        /// <summary>
        /// 没有另外指定时，云目录对应上级的本地目录下的同名目录
        /// </summary>
        static string DefaultPath(ServiceFileinfo serviceFileinfo)
        {
            return Path.Combine(serviceFileinfo.Parent.TemplateDir.Path ?? "", serviceFileinfo.FileName);
        }

        /// <summary>
        /// 本地文件与云文件不同（有更新）
        /// </summary>
        public static bool CompareRv(ServiceFileinfo serviceFileinfo)
        {
            var local = LocalPath(serviceFileinfo);
            return serviceFileinfo.IsFile && File.Exists(local) && RetTemplateList.FileMd5(local) != serviceFileinfo.VersionTag;
        }

        static string LocalPath(ServiceFileinfo serviceFileinfo)
        {
            return serviceFileinfo.IsFile ? Path.Combine(serviceFileinfo.TemplateDir.Path ?? "", serviceFileinfo.FileName) : serviceFileinfo.TemplateDir.Path;
        }

        /// <summary>
        /// 重新计算状态：本地没有为未下载，本地文件不同为有更新，否则已发布；null为上次建立的树
        /// </summary>
        public static void RefreshStatus(ServiceFileinfo serviceFileinfo)
        {
            var tops = serviceFileinfo == null ? lastTree ?? new List<ServiceFileinfo>() : new List<ServiceFileinfo> { serviceFileinfo };
            foreach (var top in tops)
            {
                top.SubTw(node =>
                {
                    var local = LocalPath(node);
                    var exists = node.IsFile ? File.Exists(local) : Directory.Exists(local);
                    node.Status = !exists ? StatusMissing : CompareRv(node) ? StatusChanged : StatusSame;
                });
            }
        }

        /// <summary>
        /// 保存树中另外指定的本地目录
        /// </summary>
        public static void SaveServieFileInfos(IEnumerable<ServiceFileinfo> serviceFileinfos)
        {
            foreach (var item in serviceFileinfos)
            {
                item.SubTw(Remember);
            }
            Save();
        }

        /// <summary>
        /// 保存此云目录（及其下目录）对应的本地目录
        /// </summary>
        public static void SaveServiceFileinfo(ServiceFileinfo serviceFileinfo)
        {
            serviceFileinfo.SubTw(Remember);
            Save();
        }

        static void Remember(ServiceFileinfo node)
        {
            if (node.IsFile || node.TemplateDir == null)
            {
                return;
            }
            if (node.Parent == null || node.TemplateDir.Path != DefaultPath(node))
            {
                State.Paths[node.Guid] = node.TemplateDir.Path;
            }
            else
            {
                State.Paths.Remove(node.Guid);
            }
        }

        /// <summary>
        /// 清除本地保存的云同步信息
        /// </summary>
        public static void DeleAllLocalInfos()
        {
            State.Paths.Clear();
            State.LastList = new RetTemplateList();
            Save();
        }

        /// <summary>
        /// 从本地保存的信息中去掉这些云目录和文件
        /// </summary>
        public static void DeleteFilesFromLocalServiceFile(IEnumerable<ServiceFileinfo> serviceFileinfos)
        {
            foreach (var item in serviceFileinfos.ToList())
            {
                State.Paths.Remove(item.Guid);
                if (item.IsFile)
                    State.LastList.ListTemplateFiles?.RemoveAll(f => f.Id == item.Id);
                else
                    State.LastList.ListTemplateDirs?.RemoveAll(d => d.Id == item.Id);
            }
            Save();
        }

        /// <summary>
        /// 上传的本地目录：目录连同其下的目录和文件（含内容）。目录的Id只在此列表内有效，
        /// 顶层目录的上级为0，上传时放到指定的云目录下
        /// </summary>
        public static RetTemplateList InitUploadInfo(FileInfomation fileInfomation)
        {
            lastUploadPaths = new Dictionary<int, string>();
            var retTemplateList = new RetTemplateList { ListTemplateDirs = new List<TemplatedirEntity>(), ListTemplateFiles = new List<TemplatefilesEntity>() };
            AddUploadDir(retTemplateList, fileInfomation.FullPath, 0);
            return retTemplateList;
        }

        static void AddUploadDir(RetTemplateList retTemplateList, string path, int pid)
        {
            var id = retTemplateList.ListTemplateDirs.Count + 1;
            retTemplateList.ListTemplateDirs.Add(new TemplatedirEntity { Id = id, TemplateDirPid = pid, DirName = Path.GetFileName(path.TrimEnd('/', '\\')) });
            lastUploadPaths[id] = path;
            foreach (var file in Directory.GetFiles(path).OrderBy(f => f))
            {
                var bytes = File.ReadAllBytes(file);
                retTemplateList.ListTemplateFiles.Add(new TemplatefilesEntity
                {
                    TemplatePid = id,
                    FileName = Path.GetFileName(file),
                    FileByte = bytes,
                    FileSize = bytes.Length,
                    FileMd5 = RetTemplateList.FileMd5(file),
                    LastUploadTime = DateTime.Now
                });
            }
            foreach (var dir in Directory.GetDirectories(path).OrderBy(d => d))
            {
                AddUploadDir(retTemplateList, dir, id);
            }
        }

        /// <summary>
        /// 上传成功后，上传的云目录对应上传的本地目录
        /// </summary>
        public static void RefreshLocalServiceInfos(Dictionary<int, int> dicGuids)
        {
            foreach (var pair in dicGuids ?? new Dictionary<int, int>())
            {
                if (lastUploadPaths.TryGetValue(pair.Key, out var path))
                {
                    State.Paths["d" + pair.Value] = path;
                }
            }
            Save();
        }

        /// <summary>
        /// 删除服务上的云目录（连同其下全部）或云文件
        /// </summary>
        public static RetCode DeleteYun(ServiceFileinfo serviceFileinfo)
        {
            return YunSyncClient.Delete(ServiceId(serviceFileinfo), serviceFileinfo.IsFile);
        }

        /// <summary>
        /// 云目录guid下全部文件的内容；DataObject为相对该目录的路径（以$分隔）对应的内容
        /// </summary>
        public static RetCode Download(string guid)
        {
            var ret = YunSyncClient.GetServieTemplateList();
            if (!ret.IsSuccess())
            {
                return ret;
            }
            var list = (RetTemplateList)ret.Data;
            if (!guid.StartsWith("d") || !int.TryParse(guid.Substring(1), out var dirId))
            {
                return RetCodes.Error("只能下载云目录");
            }
            var files = new List<KeyValuePair<string, string>>();
            Collect(list, dirId, "", files);
            var download = YunSyncClient.Download(new HashSet<string>(files.Select(f => f.Value)));
            if (!download.IsSuccess())
            {
                return download;
            }
            var bytes = (Dictionary<string, byte[]>)download.Data;
            var result = new Dictionary<string, byte[]>();
            foreach (var file in files.Where(f => bytes.ContainsKey(f.Value)))
            {
                result[file.Key] = bytes[file.Value];
            }
            var success = RetCodes.Success("下载成功");
            success.Data = result;
            return success;
        }

        static void Collect(RetTemplateList list, int dirId, string relative, List<KeyValuePair<string, string>> files)
        {
            foreach (var file in (list.ListTemplateFiles ?? new List<TemplatefilesEntity>()).Where(f => f.TemplatePid == dirId))
            {
                files.Add(new KeyValuePair<string, string>(relative + file.FileName, file.FileMd5));
            }
            foreach (var dir in (list.ListTemplateDirs ?? new List<TemplatedirEntity>()).Where(d => d.TemplateDirPid == dirId))
            {
                Collect(list, dir.Id, relative + dir.DirName + "$", files);
            }
        }

        /// <summary>
        /// 把下载的文件写到本地目录rootpath下，跳过会写到该目录外的
        /// </summary>
        public static void WriteToDisk(ServiceFileinfo serviceFileinfo, Dictionary<string, byte[]> dicDownloads, string rootpath)
        {
            var root = Path.GetFullPath(rootpath).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            foreach (var item in dicDownloads)
            {
                var filePath = Path.GetFullPath(Path.Combine(root, item.Key.Replace('$', Path.DirectorySeparatorChar)));
                if (!filePath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllBytes(filePath, item.Value);
            }
            serviceFileinfo.TemplateDir.Path = rootpath;
        }
    }
}
