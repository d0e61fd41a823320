/*
 * Base converter that reads a JSON object, lets a subclass pick the concrete type from its
 * contents, and then fills that instance. Writing is turned off, so serialization uses the default
 * behaviour.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LYPUtils
{
    /// <summary>
    /// 反序列化时由JSON内容决定创建哪个子类
    /// </summary>
    public abstract class JsonCreationConverter<T> : JsonConverter
    {
        /// <summary>
        /// 根据JSON内容创建对象
        /// </summary>
        protected abstract T Create(Type objectType, JObject jsonObject);

        /// <summary>
        /// Matches T and every type assignable to it.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Returning false makes the serializer write objects itself, so WriteJson is not called.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // Loading the whole object first lets Create look at any property before an instance
            // exists.
            JObject jsonObject = JObject.Load(reader);
            T target = Create(objectType, jsonObject);
            if (target != null)
            {
                // The original reader has already been consumed, so a new reader over the loaded
                // object fills the properties. A null from Create is returned without being
                // filled.
                serializer.Populate(jsonObject.CreateReader(), target);
            }
            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
