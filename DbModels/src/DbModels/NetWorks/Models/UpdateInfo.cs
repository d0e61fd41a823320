/*
 * Holds update settings as plain get/set properties: the ETag, the zip file name, the executable
 * path, process names, files to ignore and whether to delete the zip afterwards.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DbModels.NetWorks.Models
{
    public class UpdateInfo
    {
        private string etag;
        private string fileName;
        private string exePath;
        private List<string> exeProcessNames;
        private bool isUpdateLaterNeedDeleteZip;
        private List<string> lisIgnoreFiles;

        public string ETag
        {
            get
            {
                return etag;
            }
            set
            {
                etag = value;
            }
        }

        /// <summary>
        /// ZipFile is backed by the fileName field.
        /// </summary>
        public string ZipFile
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

        public string ExePath
        {
            get
            {
                return exePath;
            }
            set
            {
                exePath = value;
            }
        }

        public List<string> ExeProcessNames
        {
            get
            {
                return exeProcessNames;
            }
            set
            {
                exeProcessNames = value;
            }
        }

        public bool IsUpdateLaterNeedDeleteZip
        {
            // The getter returns true whatever was assigned; the setter stores its value in the
            // field, but nothing in this class reads that field.
            get
            {
                return true;
            }
            set
            {
                isUpdateLaterNeedDeleteZip = value;
            }
        }

        public List<string> LisIgnoreFiles
        {
            get
            {
                return lisIgnoreFiles;
            }

            set
            {
                lisIgnoreFiles = value;
            }
        }



        /// <summary>
        /// A public static field, so it is shared by all instances and can be reassigned at run
        /// time.
        /// </summary>
        public static string ValidGuid = "e899f351-e98c-43f2-826c-0460bd19f1a6";
    }
}
