using System;

namespace DbModels
{
    using DbModels.Connectoin;
    using LYPUtils;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Chooses the concrete ConnectoinBase from the "DbTypes" value during deserialization.
    /// </summary>
    public class JsonConnectoinBaseConverter : JsonCreationConverter<ConnectoinBase>
    {
        protected override ConnectoinBase Create(Type objectType, JObject jsonObject)
        {
            var dbType = jsonObject["DbTypes"].ToObject<DbTypes>();
            // The class is the one registered for the value in ConnectoinBase.DicTypes; an
            // unregistered value returns null.
            Type type;
            if (ConnectoinBase.DicTypes.TryGetValue(dbType, out type))
            {
                return (ConnectoinBase)Activator.CreateInstance(type);
            }
            return null;
        }
    }
}
