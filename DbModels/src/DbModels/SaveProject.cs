/*
 * Holds the project's parameters as a single JSON record in the local database. The getter loads
 * it once on first use, every caller then shares that same ProjectData, and SaveCurrentData writes
 * the whole object back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SaveData.BLL;
using SaveData.Model;

namespace DbModels
{
    /// <summary>
    /// 项目保存的参数，保存在本地数据库
    /// </summary>
    public static class SaveProject
    {
        /// <summary>
        /// 本地数据库中的保存名
        /// </summary>
        const string SaveName = "ProjectData";

        /// <summary>
        /// Stays null until the first read of ProjectData, and afterwards is the instance that all
        /// callers change.
        /// </summary>
        static ProjectData _ProjectData;

        /// <summary>
        /// 当前项目数据，第一次使用时读取
        /// </summary>
        public static ProjectData ProjectData
        {
            get
            {
                // The database is read only on the first access; later changes live only in memory
                // until SaveCurrentData is called.
                if (_ProjectData == null)
                {
                    var saved = new DicsBLL().GetModel(SaveName);
                    // When no stored record is returned, an empty ProjectData is used, so callers
                    // get an object with an empty Files list.
                    _ProjectData = saved == null ? new ProjectData() : JsonConvert.DeserializeObject<ProjectData>(saved.SaveContent);
                }
                return _ProjectData;
            }
        }

        /// <summary>
        /// 保存当前项目数据
        /// </summary>
        public static void SaveCurrentData()
        {
            // Serializes the cached object and replaces or adds the record by its save name.
            // Called before any read, it goes through the getter, so the stored data is loaded
            // first.
            new DicsBLL().dal.UpdateOrAddBySaveName(new DicsModel { SaveName = SaveName, SaveContent = JsonConvert.SerializeObject(ProjectData) });
        }
    }

    /// <summary>
    /// 项目数据
    /// </summary>
    public class ProjectData
    {
        /// <summary>
        /// 项目参数（JSON）
        /// </summary>
        public string Params { get; set; }

        /// <summary>
        /// 各模板文件的参数
        /// </summary>
        public List<ProjectFile> Files { get; set; } = new List<ProjectFile>();
    }

    /// <summary>
    /// 一个模板文件保存的参数
    /// </summary>
    public class ProjectFile
    {
        /// <summary>
        /// 模板文件的标识
        /// </summary>
        public string FileId { get; set; }

        /// <summary>
        /// 按对话框标题保存的参数（JSON）
        /// </summary>
        public Dictionary<string, string> Params { get; set; } = new Dictionary<string, string>();
    }
}
