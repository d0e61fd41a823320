/*
 * Data shapes for sharing files to the cloud. SharedModel describes one shared item: its remote
 * relative path, name and uid, plus the sharing window's upload details such as MD5, zip name,
 * review state, compression, password, language index, file count and size. ZipFile carries one
 * zip's uid, name, inner relative path and raw bytes. SharedModel.ZipFiles lists the zips to
 * upload, and YunSharedClient.Upload takes lists of both types.
 */
using System.Collections.Generic;

namespace DbModels.NetWorks.Models.Yun
{
    /// <summary>
    /// Uid, FilePath and FileName use explicit backing fields. The upload details in the region are
    /// auto-properties that start as null, zero or false until set; nullable IsValid and Compress
    /// keep a third, unset state.
    /// </summary>
    public class SharedModel
    {
        private string filePath;
        private string fileName;
        private string uid;
        /// <summary>
        /// 远程路径，相对路径
        /// </summary>
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public string Uid
        {
            get
            {
                return uid;
            }
            set
            {
                uid = value;
            }
        }

        #region 共享窗体使用的上传信息
        /// <summary>
        /// 下载结果
        /// </summary>
        public string DownLoadResult { get; set; }

        /// <summary>
        /// 内容的MD5
        /// </summary>
        public string Md5 { get; set; }

        /// <summary>
        /// 压缩文件名
        /// </summary>
        public string ZipPath { get; set; }

        /// <summary>
        /// 是否通过审核，null为未审核
        /// </summary>
        public bool? IsValid { get; set; }

        /// <summary>
        /// 是否压缩
        /// </summary>
        public bool? Compress { get; set; }

        /// <summary>
        /// 兼容的数据库
        /// </summary>
        public string DbSerialize { get; set; }

        /// <summary>
        /// 数据库对应的共享信息
        /// </summary>
        public string DbSerializeShareModel { get; set; }

        /// <summary>
        /// 下载次数
        /// </summary>
        public int DownLoads { get; set; }

        /// <summary>
        /// 压缩密码，null为不加密
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 语言，LanguagesHelp.Names中的位置
        /// </summary>
        public int Language { get; set; }

        /// <summary>
        /// 文件数
        /// </summary>
        public int FileCount { get; set; }

        /// <summary>
        /// 文件总大小
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 要上传的压缩文件
        /// </summary>
        public List<ZipFile> ZipFiles { get; set; }
        #endregion
    }

    /// <summary>
    /// The FileBytes property hands out the same array reference that was assigned, so a change
    /// made through either reference is seen by both.
    /// </summary>
    public class ZipFile
    {
        private string uid;
        private byte[] fileBytes;

        public string Uid
        {
            get
            {
                return uid;
            }
            set
            {
                uid = value;
            }
        }

        /// <summary>
        /// 压缩文件名
        /// </summary>
        public string ZipPath { get; set; }

        /// <summary>
        /// 压缩文件中内容所在的相对路径
        /// </summary>
        public string FilePath { get; set; }

        public byte[] FileBytes
        {
            get
            {
                return fileBytes;
            }
            set
            {
                fileBytes = value;
            }
        }
    }
}
