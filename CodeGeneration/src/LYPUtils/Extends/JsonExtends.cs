/*
 * Extension methods that turn any object into JSON text and JSON text back into a typed object,
 * both with Json.NET's default settings.
 */
using Newtonsoft.Json;

namespace LYPUtils.Extends
{
    /// <summary>
    /// JSON扩展
    /// </summary>
    public static class JsonExtends
    {
        public static string ToJsonStr(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T ToObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
