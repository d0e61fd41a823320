// Stand-in for the maker's online service: each user's cloud template folders and files; not the real service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using GalveLor.Entity;
using GalveLor.RetModels;

namespace GalveLor.YunClient
{
    public partial class ApiClient
    {
        /// <summary>
        /// A user's cloud folders and files (cloud/[Uid]/cloud.json); file contents are kept by MD5 in
        /// cloud/[Uid]/files. Folder 0 is the top.
        /// </summary>
        internal class Cloud
        {
            public List<TemplatedirEntity> Dirs { get; set; } = new List<TemplatedirEntity>();
            public List<TemplatefilesEntity> Files { get; set; } = new List<TemplatefilesEntity>();
        }

        static string CloudFile(Account account)
        {
            return Path.Combine("cloud", account.Uid, "cloud.json");
        }

        string ContentDir(Account account)
        {
            return Path.Combine(dir, "cloud", account.Uid, "files");
        }

        static bool IsDir(Cloud cloud, int id)
        {
            return id == 0 || cloud.Dirs.Any(x => x.Id == id);
        }

        static int NextDirId(Cloud cloud)
        {
            return cloud.Dirs.Count == 0 ? 1 : cloud.Dirs.Max(x => x.Id) + 1;
        }

        /// <summary>
        /// The user's cloud folders and files; Data is a RetTemplateList (files without their bytes).
        /// </summary>
        public RetCode GetServieTemplateList()
        {
            return Call(account =>
            {
                var cloud = Read<Cloud>(CloudFile(account));
                return Ok(new RetTemplateList { ListTemplateDirs = cloud.Dirs, ListTemplateFiles = cloud.Files });
            });
        }

        /// <summary>
        /// Stores the list's folders and files (with their bytes) under the folder parentId; a folder or
        /// file whose parent is not in the list goes straight under parentId. Data maps each folder's Id in
        /// the list to its new Id (Dictionary&lt;int, int&gt;).
        /// </summary>
        public RetCode Upload(RetTemplateList retTemplateList, int parentId)
        {
            return Call(account =>
            {
                var cloud = Read<Cloud>(CloudFile(account));
                var dirs = retTemplateList.ListTemplateDirs ?? new List<TemplatedirEntity>();
                var files = retTemplateList.ListTemplateFiles ?? new List<TemplatefilesEntity>();
                if (!IsDir(cloud, parentId) || files.Any(x => x.FileByte == null))
                {
                    return Fail(RetCodes.DataError);
                }
                var ids = new Dictionary<int, int>();
                var nextId = NextDirId(cloud);
                foreach (var item in dirs)
                {
                    ids[item.Id] = nextId++;
                }
                foreach (var item in dirs)
                {
                    cloud.Dirs.Add(new TemplatedirEntity { Id = ids[item.Id], TemplateDirPid = ids.GetValueOrDefault(item.TemplateDirPid, parentId), DirName = item.DirName });
                }
                Directory.CreateDirectory(ContentDir(account));
                var nextFileId = cloud.Files.Count == 0 ? 1 : cloud.Files.Max(x => x.Id) + 1;
                foreach (var item in files)
                {
                    var md5 = Convert.ToHexString(MD5.HashData(item.FileByte)).ToLower();
                    File.WriteAllBytes(Path.Combine(ContentDir(account), md5), item.FileByte);
                    cloud.Files.Add(new TemplatefilesEntity
                    {
                        Id = nextFileId++,
                        TemplatePid = ids.GetValueOrDefault(item.TemplatePid, parentId),
                        FileName = item.FileName,
                        FileMd5 = md5,
                        LastUploadTime = DateTime.Now,
                        FileSize = item.FileByte.Length
                    });
                }
                Write(CloudFile(account), cloud);
                return Ok(ids, "上传成功");
            });
        }

        /// <summary>
        /// Deletes the file parentId (IsFile), or the folder parentId with all it holds.
        /// </summary>
        public RetCode Delete(int parentId, bool IsFile)
        {
            return Call(account =>
            {
                var cloud = Read<Cloud>(CloudFile(account));
                if (IsFile)
                {
                    if (cloud.Files.RemoveAll(x => x.Id == parentId) == 0)
                    {
                        return Fail(RetCodes.NullError);
                    }
                }
                else
                {
                    if (!cloud.Dirs.Any(x => x.Id == parentId))
                    {
                        return Fail(RetCodes.NullError);
                    }
                    var ids = new HashSet<int> { parentId };
                    int count;
                    do
                    {
                        count = ids.Count;
                        ids.UnionWith(cloud.Dirs.Where(x => ids.Contains(x.TemplateDirPid)).Select(x => x.Id).ToList());
                    }
                    while (ids.Count != count);
                    cloud.Dirs.RemoveAll(x => ids.Contains(x.Id));
                    cloud.Files.RemoveAll(x => ids.Contains(x.TemplatePid));
                }
                // Contents no file uses any more go too.
                if (Directory.Exists(ContentDir(account)))
                {
                    foreach (var path in Directory.GetFiles(ContentDir(account)).Where(p => !cloud.Files.Any(x => x.FileMd5 == Path.GetFileName(p))))
                    {
                        File.Delete(path);
                    }
                }
                Write(CloudFile(account), cloud);
                return Ok(null, "删除成功");
            });
        }

        /// <summary>
        /// Adds a folder under ParentId; Data is its new Id (int).
        /// </summary>
        public RetCode AddDir(int ParentId, string DirName)
        {
            return Call(account =>
            {
                var cloud = Read<Cloud>(CloudFile(account));
                if (string.IsNullOrEmpty(DirName) || !IsDir(cloud, ParentId))
                {
                    return Fail(RetCodes.DataError);
                }
                var id = NextDirId(cloud);
                cloud.Dirs.Add(new TemplatedirEntity { Id = id, TemplateDirPid = ParentId, DirName = DirName });
                Write(CloudFile(account), cloud);
                return Ok(id, "新建成功");
            });
        }

        /// <summary>
        /// Renames the folder Id.
        /// </summary>
        public RetCode ReName(int Id, string DirName)
        {
            return Call(account =>
            {
                var cloud = Read<Cloud>(CloudFile(account));
                var item = cloud.Dirs.FirstOrDefault(x => x.Id == Id);
                if (item == null || string.IsNullOrEmpty(DirName))
                {
                    return Fail(RetCodes.DataError);
                }
                item.DirName = DirName;
                Write(CloudFile(account), cloud);
                return Ok(null, "修改成功");
            });
        }

        /// <summary>
        /// The contents of the user's cloud files with these MD5s; Data maps each MD5 found to its bytes
        /// (Dictionary&lt;string, byte[]&gt;).
        /// </summary>
        public RetCode Download(HashSet<string> lisNeedDownloadMd5s)
        {
            return Call(account =>
            {
                var cloud = Read<Cloud>(CloudFile(account));
                var data = cloud.Files.Select(x => x.FileMd5).Distinct().Where(lisNeedDownloadMd5s.Contains)
                    .ToDictionary(x => x, x => File.ReadAllBytes(Path.Combine(ContentDir(account), x)));
                return Ok(data);
            });
        }
    }
}
