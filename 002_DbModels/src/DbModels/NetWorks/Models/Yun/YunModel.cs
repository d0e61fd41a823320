namespace DbModels.NetWorks.Models.Yun
{
    /// <summary>
    /// Describes one shared file: its remote relative path, display name and owning Uid.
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
    }

    /// <summary>
    /// Pairs a Uid with its zip bytes for upload; Uid links it to a SharedModel.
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
