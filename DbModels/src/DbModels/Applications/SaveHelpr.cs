/*
 * Reads a whole text file with TxtOpert and deserializes it with Json.NET into the requested type.
 */
using LYPUtils.Common;
using Newtonsoft.Json;

namespace DbModels.Applications
{
    /// <summary>
    /// 读取保存的JSON文件
    /// </summary>
    public static class SaveHelpr
    {
        /// <summary>
        /// 读取JSON文件为对象
        /// </summary>
        public static T Load<T>(string path)
        {
            return JsonConvert.DeserializeObject<T>(TxtOpert.ReadTxtAll(path));
        }
    }
}
