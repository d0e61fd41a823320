/*
 * Remembers, per template file, the output directory last used, in a JSON dictionary stored in the
 * application folder. Keys have the form adapter prefix, then "|", then the file path. Save
 * rereads the whole file, updates or adds one entry, and writes everything back.
 * GetSaveLastOutDirInfo rereads the file and returns the first entry that matches both path and
 * adapter.
 */
using DbModels;
using DbModels.TemplateInfos;
using SOLVARIAPrism.Helpers;
using SOLVARIAUtils.FileOperates;
using System;
using System.Collections.Generic;

namespace CodeGeneration.Servers
{
    public static class SaveLastOutDirHelper
    {
        static readonly string savename;
        static SaveLastOutDirHelper()
        {
            // The path is fixed once, when the class is first used.
            savename = ApplicationHelper.ApplicationFolder + "\\LastOutDir.json";
        }
        /// <summary>
        /// 保存上一次输出目录
        /// </summary>
        /// <param name="fileInfomation"></param>
        /// <param name="saveLastOutDirInfo"></param>
        public static void Save(FileInfomation fileInfomation, SaveLastOutDirInfo saveLastOutDirInfo, AdapterInfo adapterInfo)
        {
            //修正AdapterGUID
            if (string.IsNullOrEmpty(fileInfomation.AdapterGUID))
                fileInfomation.AdapterGUID = adapterInfo.AdapterGUID;


            // A null read is treated as an empty store.
            var saves = NativeInformation.GetJsonFileToObject<Dictionary<string, SaveLastOutDirInfo>>(savename);
            if (saves == null)
            {
                saves = new Dictionary<string, SaveLastOutDirInfo>();
            }

            var has = false;
            // Matching here uses only the path after the first '|'. So an entry saved under
            // another adapter prefix with the same path, such as "A|t.cshtml" when saving for
            // adapter B, is updated rather than added alongside.
            foreach (var item in saves)
            {
                var key = item.Key.Substring(item.Key.IndexOf("|") + 1);
                if (key == fileInfomation.FilePath)
                {
                    // Only DirPath is copied into the stored object; its key stays as it was.
                    item.Value.DirPath = saveLastOutDirInfo.DirPath;
                    has = true;
                    break;
                }
            }
            if (!has)
                saves.Add($"{adapterInfo.Key}|{fileInfomation.FilePath}", saveLastOutDirInfo);
            NativeInformation.SaveToFile(savename, saves);
        }

        public static SaveLastOutDirInfo GetSaveLastOutDirInfo(AdapterInfo adapterInfo, FileInfomation fileInfomation)
        {
            var saves = NativeInformation.GetJsonFileToObject<Dictionary<string, SaveLastOutDirInfo>>(savename);
            if (saves == null)
            {
                saves = new Dictionary<string, SaveLastOutDirInfo>();
            }
            foreach (var item in saves)
            {
                //修正AdapterGUID
                var key = item.Key.Substring(item.Key.IndexOf("|") + 1);
                // Every stored key must contain '|'. A key without one makes Substring(0, -1)
                // throw.
                var aguid = item.Key.Substring(0, item.Key.IndexOf("|"));

                if (fileInfomation != null)
                {
                    // A file with no AdapterGUID matches on path alone. Otherwise the key's prefix
                    // must also equal the file's AdapterGUID.
                    if ((string.IsNullOrEmpty(fileInfomation.AdapterGUID) ||
                        fileInfomation.AdapterGUID == aguid) &&
                        key == fileInfomation.FilePath)
                    {
                        return item.Value;
                    }
                }
            }
            // When nothing matches, or the file is null, a fresh object with a null DirPath is
            // returned without being stored.
            return new SaveLastOutDirInfo();
        }
    }
    /// <summary>
    /// A bindable value: each setter stores its value and raises OnPropertyChanged for its
    /// property.
    /// </summary>
    public class SaveLastOutDirInfo : LYPUtils.Common.BindBase
    {
        string _DirPath;
        public string DirPath
        {
            get
            {
                return _DirPath;
            }
            set
            {
                _DirPath = value;
                OnPropertyChanged();
            }
        }

        bool _OverideTx;
        public bool OverideTx
        {
            get
            {
                return true;
            }
            set
            {
                _OverideTx = value;
                OnPropertyChanged();
            }
        }
    }
}
