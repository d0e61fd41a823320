using DbModels.TemplateInfos;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using LYPUtils;

namespace DbModels
{
    /// <summary>
    /// Map辅助类
    /// </summary>
    public static class MapHelper
    {
        /// <summary>
        /// Cache keyed by full path and kept for the life of the process. After the first load a
        /// file is not reread, so later edits on disk are not seen.
        /// </summary>
        static Dictionary<string, Map> DicMaps = new Dictionary<string, Map>();
        /// <summary>
        /// 将Map写入文件
        /// </summary>
        /// <param name="fileInfomation"></param>
        /// <param name="map"></param>
        public static void Save(FileInfomation fileInfomation, Map map)
        {
            // The file and the cache are both updated, so a later ReadMap returns this map.
            LYPUtils.Common.TxtOpert.WriteToFile(fileInfomation.GetFullName, JsonConvert.SerializeObject(map, Formatting.Indented));
            DicMaps[fileInfomation.GetFullName] = map;
        }

        /// <summary>
        /// 清除读取过的Map，之后重新从文件读取
        /// </summary>
        public static void ClearAllMap()
        {
            DicMaps.Clear();
        }

        /// <summary>
        /// 读取文件并返回对象
        /// </summary>
        /// <param name="fileInfomation"></param>
        /// <returns></returns>
        public static Map ReadMap(FileInfomation fileInfomation)
        {
            return ReadMap(fileInfomation.GetFullName);
        }
        /// <summary>
        /// 读取文件并返回对象
        /// </summary>
        /// <param name="reSource"></param>
        /// <returns></returns>
        public static Map ReadMap(string reSource)
        {
            // A missing file returns null even when a map for that path is cached.
            if (!File.Exists(reSource))
            {
                return null;
            }
            if (!DicMaps.ContainsKey(reSource))
            {
                var json = LYPUtils.Common.TxtOpert.ReadTxtAll(reSource);
                DicMaps[reSource] = Newtonsoft.Json.JsonConvert.DeserializeObject<Map>(json);
            }
            return DicMaps[reSource];
        }
    }

}
