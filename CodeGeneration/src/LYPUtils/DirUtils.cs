using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DbModels;
using DbModels.TemplateInfos;
using GalveLor.Entity;

namespace LYPUtils
{
    /// <summary>
    /// 目录和文件操作
    /// </summary>
    public static class DirUtils
    {
        /// <summary>
        /// 把文件（或目录）复制到目录destDir下，newName为新的名称；isMove为true时移动
        /// </summary>
        public static void Copy(string source, string destDir, bool isMove, string newName)
        {
            Directory.CreateDirectory(destDir);
            var dest = Path.Combine(destDir, newName ?? Path.GetFileName(source));
            if (Directory.Exists(source))
            {
                CopyFolder(source, dest, true);
                if (isMove)
                    Directory.Delete(source, true);
            }
            else if (isMove)
            {
                File.Move(source, dest, true);
            }
            else
            {
                File.Copy(source, dest, true);
            }
        }

        /// <summary>
        /// path相对于root的路径（以\分隔，开头带\）
        /// </summary>
        public static string GetWindowsRelativePath(string root, string path)
        {
            var relative = Path.GetRelativePath(root ?? ".", path ?? ".").Replace('/', '\\');
            return relative == "." ? "" : "\\" + relative;
        }

        /// <summary>
        /// 文件路径时建立其所在目录，目录路径（以分隔符结尾）时建立该目录
        /// </summary>
        public static void CreateByWindwosFileSystem(string path)
        {
            var full = Path.GetFullPath(path);
            var dir = full.EndsWith(Path.DirectorySeparatorChar.ToString()) || Directory.Exists(full) || !Path.HasExtension(full) ? full : Path.GetDirectoryName(full);
            Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// 删除目录及其下全部
        /// </summary>
        public static void DeleteWithWindwosFileSystem(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }

        /// <summary>
        /// 复制目录下的全部到dest
        /// </summary>
        public static void CopyFolder(string source, string dest, bool overwrite)
        {
            Directory.CreateDirectory(dest);
            foreach (var file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(dest, Path.GetFileName(file)), overwrite);
            foreach (var dir in Directory.GetDirectories(source))
                CopyFolder(dir, Path.Combine(dest, Path.GetFileName(dir)), overwrite);
        }

        /// <summary>
        /// 目录下（含子目录）符合isFile的文件，isSkipDir为true的子目录不进入
        /// </summary>
        public static IEnumerable<string> GetFileList(string dir, Func<FileInfo, bool> isFile, Func<DirectoryInfo, bool> isSkipDir)
        {
            if (!Directory.Exists(dir))
                return Enumerable.Empty<string>();
            var info = new DirectoryInfo(dir);
            return info.GetFiles().Where(isFile).Select(f => f.FullName)
                .Concat(info.GetDirectories().Where(d => !isSkipDir(d)).SelectMany(d => GetFileList(d.FullName, isFile, isSkipDir)));
        }

        /// <summary>
        /// 以目录下的文件和目录重新填充files
        /// </summary>
        public static void CreateFileList(string path, ObservableCollection<FileInfomation> files)
        {
            files.Clear();
            if (Directory.Exists(path))
                files.Add(FileInfomation.Create(path));
        }

        /// <summary>
        /// 以云目录对应的本地目录下的文件和目录重新填充其ObsFileInfos
        /// </summary>
        public static void CreateFileList(string path, ServiceFileinfo serviceFileinfo)
        {
            serviceFileinfo.TemplateDir.ObsFileInfos = Directory.Exists(path)
                ? Directory.GetFileSystemEntries(path, "*", SearchOption.AllDirectories).Select(p => new LocalFileinfo { Path = p, IsDir = Directory.Exists(p) }).ToList()
                : new List<LocalFileinfo>();
        }
    }
}
