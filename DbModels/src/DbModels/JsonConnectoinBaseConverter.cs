using System;
using System.Linq;
using System.Runtime.CompilerServices;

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
            // Connection classes register themselves in their static constructors. The saved
            // reader type (IDbInfoType) names the assembly that holds the class, so its
            // connection classes are registered before the lookup.
            if (!ConnectoinBase.DicTypes.ContainsKey(dbType) && jsonObject["IDbInfoType"] != null)
            {
                var readerType = Type.GetType(jsonObject.Value<string>("IDbInfoType"));
                foreach (var connectoinType in readerType.Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(ConnectoinBase))))
                {
                    RuntimeHelpers.RunClassConstructor(connectoinType.TypeHandle);
                }
            }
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
