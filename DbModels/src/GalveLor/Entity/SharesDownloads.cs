/*
 * Keeps the list of downloaded shares as one JSON array under a fixed save name in the local
 * database. Load reads that list back, and Save writes the whole list again, so a caller changes
 * the loaded list and then saves all of it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SaveData.BLL;
using SaveData.Model;

namespace GalveLor.Entity
{
    /// <summary>
    /// 下载过的库房项目，保存在本地数据库
    /// </summary>
    public static class SharesDownloads
    {
        /// <summary>
        /// 本地数据库中的保存名
        /// </summary>
        const string SaveName = "YunDownloads";

        /// <summary>
        /// Returns an empty list when nothing has been saved yet.
        /// </summary>
        public static List<SharesEntity> Load()
        {
            var saved = new DicsBLL().GetModel(SaveName);
            return saved == null ? new List<SharesEntity>() : JsonConvert.DeserializeObject<List<SharesEntity>>(saved.SaveContent);
        }

        public static void Save(List<SharesEntity> list)
        {
            // Replaces the whole stored array, so items left out of the list are dropped.
            new DicsBLL().dal.UpdateOrAddBySaveName(new DicsModel { SaveName = SaveName, SaveContent = JsonConvert.SerializeObject(list) });
        }
    }
}
