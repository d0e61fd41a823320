using System;

namespace DbModels
{
    using DbModels.Connectoin;
    using LYPUtils;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Chooses the concrete ConnectoinBase from the "DbType" value during deserialization.
    /// </summary>
    public class JsonConnectoinBaseConverter : JsonCreationConverter<ConnectoinBase>
    {
        protected override ConnectoinBase Create(Type objectType, JObject jsonObject)
        {
            var dbType = jsonObject.Value<string>("DbType");
            // Values are compared with each enum's description text, and the comparison is
            // case-sensitive.
            if (dbType == Sugar.EnumerationExtensions.GetDescription(EnumDbType.MySql))
            {
                return new MysqlConnection();
            }
            else if (dbType == Sugar.EnumerationExtensions.GetDescription(EnumDbType.SqlServer))
            {
                return new SqlServerConnection();
            }
            else if (dbType == Sugar.EnumerationExtensions.GetDescription(EnumDbType.Sqlite))
            {
                return new SqliteConnection();
            }
            // An unknown or missing DbType returns null.
            return null;
        }
    }
}
