/*
 * Serializes objects to JSON with Json.NET's default settings, through the shared Instance.
 */
using Newtonsoft.Json;

namespace LYPUtils
{
    /// <summary>
    /// JSON序列化
    /// </summary>
    public class SerializerHelper
    {
        public static SerializerHelper Instance { get; } = new SerializerHelper();

        public string ToJsonString(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
