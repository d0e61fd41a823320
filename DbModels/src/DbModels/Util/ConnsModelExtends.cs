/*
 * Stores any object in a connection record's Conn text as JSON and reads it back.
 */
using Newtonsoft.Json;
using SaveData.Model;

namespace DbModels.Util
{
    /// <summary>
    /// 连接记录中以JSON保存的内容
    /// </summary>
    public static class ConnsModelExtends
    {
        /// <summary>
        /// 读取保存的对象
        /// </summary>
        public static T GetValue<T>(this ConnsModel connsModel)
        {
            // T must match the shape that SetValue wrote; JSON properties that T lacks are
            // dropped, and members that the JSON lacks keep their defaults.
            return JsonConvert.DeserializeObject<T>(connsModel.Conn);
        }

        /// <summary>
        /// 保存对象
        /// </summary>
        public static void SetValue(this ConnsModel connsModel, object value)
        {
            // Replaces whatever the record held before.
            connsModel.Conn = JsonConvert.SerializeObject(value);
        }
    }
}
