/*
 * Produces the JSON text for a new mapping file, through the shared Instance.
 */
using DbModels;
using Newtonsoft.Json;

namespace LYPUtils
{
    /// <summary>
    /// 新建映射文件的内容
    /// </summary>
    public class s_data_mapnew
    {
        public static s_data_mapnew Instance { get; } = new s_data_mapnew();

        /// <summary>
        /// 空映射的JSON
        /// </summary>
        public string MapTextCommon
        {
            // A fresh empty Map is serialized, indented, on every read.
            get { return JsonConvert.SerializeObject(new Map(), Formatting.Indented); }
        }
    }
}
