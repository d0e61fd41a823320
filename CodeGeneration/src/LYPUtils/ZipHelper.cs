/*
 * Extracts a zip file into a folder, creating the folder first, and can delete the archive
 * afterwards.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace LYPUtils
{
    /// <summary>
    /// 压缩文件
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// 解压到目录；isDeleteZip为true时解压后删除压缩文件；encoding为文件名的编码
        /// </summary>
        public static void DecompressToDirectory(string zipPath, string dir, bool isDeleteZip, Encoding encoding)
        {
            Directory.CreateDirectory(dir);
            // Overwrite is true, so existing files with the same names are replaced. encoding
            // decodes the entry names.
            ZipFile.ExtractToDirectory(zipPath, dir, encoding, true);
            // An extraction error throws before this point, so the archive is deleted only after a
            // successful extraction.
            if (isDeleteZip)
                File.Delete(zipPath);
        }
    }
}
