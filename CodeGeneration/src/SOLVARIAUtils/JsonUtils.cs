using Newtonsoft.Json;

namespace SOLVARIAUtils
{
    /// <summary>
    /// JSON
    /// </summary>
    public static class JsonUtils
    {
        /// <summary>
        /// JSON文本转为对象
        /// </summary>
        public static T JsonDeSerize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
