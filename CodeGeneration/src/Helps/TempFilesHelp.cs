using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using CodeGeneration.UserControls.YunShareDirTree;
using DbModels.NetWorks.Models.Yun;
using DbModels.TemplateInfos;
using GalveLor.Entity;
using Newtonsoft.Json;
using ZipFile = DbModels.NetWorks.Models.Yun.ZipFile;

namespace CodeGeneration.Helps
{
    /// <summary>
    /// 共享文件的打包与转换
    /// </summary>
    public static class TempFilesHelp
    {
        /// <summary>
        /// 选择的文件（目录含其下全部文件）连同内容序列化，路径相对于所在树的根目录
        /// </summary>
        public static string GetFileWithContentSerialize(List<FileInfomation> files)
        {
            var binds = new List<BindFile>();
            foreach (var file in files)
            {
                var root = file.Root.IsDir ? file.Root.FullPath : Path.GetDirectoryName(file.Root.FullPath);
                var paths = file.IsDir ? Directory.GetFiles(file.FullPath, "*", SearchOption.AllDirectories) : new[] { file.FullPath };
                foreach (var path in paths)
                {
                    var relative = Path.GetRelativePath(root, path);
                    if (binds.Any(b => Path.Combine(b.FilePath, b.FileName) == relative))
                    {
                        continue;
                    }
                    binds.Add(new BindFile { FilePath = Path.GetDirectoryName(relative), FileName = Path.GetFileName(relative), Content = File.ReadAllBytes(path) });
                }
            }
            return JsonConvert.SerializeObject(binds);
        }

        /// <summary>
        /// 把绑定的文件打成一个压缩文件
        /// </summary>
        public static List<ZipFile> BuildZipFs(string bindFiles, string zipName = null)
        {
            var binds = JsonConvert.DeserializeObject<List<BindFile>>(bindFiles ?? "[]") ?? new List<BindFile>();
            using (var bytes = new MemoryStream())
            {
                using (var zip = new ZipArchive(bytes, ZipArchiveMode.Create))
                {
                    foreach (var bind in binds)
                    {
                        using (var stream = zip.CreateEntry(Path.Combine(bind.FilePath ?? "", bind.FileName).Replace('\\', '/')).Open())
                        {
                            stream.Write(bind.Content, 0, bind.Content.Length);
                        }
                    }
                }
                return new List<ZipFile> { new ZipFile { Uid = Guid.NewGuid().ToString("N"), ZipPath = zipName ?? "files.zip", FilePath = "", FileBytes = bytes.ToArray() } };
            }
        }

        /// <summary>
        /// 共享记录在本地的表示（服务保存后以服务的为准）
        /// </summary>
        public static SharesEntity Cvt2SharesEntity(string shareName, string description, int ver1, int ver2, int ver3, string data)
        {
            return new SharesEntity
            {
                ProjectName = shareName,
                Description = description,
                Ver = $"{ver1}.{ver2}.{ver3}",
                FilesSerize = data,
                UploadTime = DateTime.Now,
                UserName = LYPrism.VipHelper.User?.LoginName
            };
        }

        /// <summary>
        /// 压缩文件显示为共享树的节点
        /// </summary>
        public static List<YunShareModel> ToTrees(List<ZipFile> zipFiles)
        {
            return (zipFiles ?? new List<ZipFile>()).Select(z => new YunShareModel
            {
                Header = string.IsNullOrEmpty(z.FilePath) ? z.ZipPath : Path.Combine(z.FilePath, z.ZipPath),
                ObsChilds = new ObservableCollection<YunShareModel>()
            }).ToList();
        }

        /// <summary>
        /// 库房项目序列化，交给下载窗体
        /// </summary>
        public static string GetSearilizeEntitys(SharesEntity sharesEntity)
        {
            return JsonConvert.SerializeObject(sharesEntity);
        }
    }
}
