using DbModels;
using System;
using System.Collections.Generic;

namespace SqlServerDbInfo
{
    /// <summary>
    /// SQL Server的常量
    /// </summary>
    internal static class ConstString
    {
        /// <summary>
        /// SQL Server类型名（小写）对应的C#类型，只作模板，使用时按它新建DbField2CSharpInfo
        /// </summary>
        public static readonly Dictionary<string, DbField2CSharpInfo> SqlTypes = new Dictionary<string, DbField2CSharpInfo>
        {
            { "bigint", new DbField2CSharpInfo("bigint", "long", typeof(long), "SqlDbType.BigInt") },
            { "binary", new DbField2CSharpInfo("binary", "byte[]", typeof(byte[]), "SqlDbType.Binary") },
            { "bit", new DbField2CSharpInfo("bit", "bool", typeof(bool), "SqlDbType.Bit") },
            { "char", new DbField2CSharpInfo("char", "string", typeof(string), "SqlDbType.Char") },
            { "date", new DbField2CSharpInfo("date", "DateTime", typeof(DateTime), "SqlDbType.Date") },
            { "datetime", new DbField2CSharpInfo("datetime", "DateTime", typeof(DateTime), "SqlDbType.DateTime") },
            { "datetime2", new DbField2CSharpInfo("datetime2", "DateTime", typeof(DateTime), "SqlDbType.DateTime2") },
            { "datetimeoffset", new DbField2CSharpInfo("datetimeoffset", "DateTimeOffset", typeof(DateTimeOffset), "SqlDbType.DateTimeOffset") },
            { "decimal", new DbField2CSharpInfo("decimal", "decimal", typeof(decimal), "SqlDbType.Decimal") },
            { "float", new DbField2CSharpInfo("float", "double", typeof(double), "SqlDbType.Float") },
            { "geography", new DbField2CSharpInfo("geography", "object", typeof(object), "SqlDbType.Udt") },
            { "geometry", new DbField2CSharpInfo("geometry", "object", typeof(object), "SqlDbType.Udt") },
            { "hierarchyid", new DbField2CSharpInfo("hierarchyid", "object", typeof(object), "SqlDbType.Udt") },
            { "image", new DbField2CSharpInfo("image", "byte[]", typeof(byte[]), "SqlDbType.Image") },
            { "int", new DbField2CSharpInfo("int", "int", typeof(int), "SqlDbType.Int") },
            { "money", new DbField2CSharpInfo("money", "decimal", typeof(decimal), "SqlDbType.Money") },
            { "nchar", new DbField2CSharpInfo("nchar", "string", typeof(string), "SqlDbType.NChar") },
            { "ntext", new DbField2CSharpInfo("ntext", "string", typeof(string), "SqlDbType.NText") },
            { "numeric", new DbField2CSharpInfo("numeric", "decimal", typeof(decimal), "SqlDbType.Decimal") },
            { "nvarchar", new DbField2CSharpInfo("nvarchar", "string", typeof(string), "SqlDbType.NVarChar") },
            { "real", new DbField2CSharpInfo("real", "float", typeof(float), "SqlDbType.Real") },
            { "smalldatetime", new DbField2CSharpInfo("smalldatetime", "DateTime", typeof(DateTime), "SqlDbType.SmallDateTime") },
            { "smallint", new DbField2CSharpInfo("smallint", "short", typeof(short), "SqlDbType.SmallInt") },
            { "smallmoney", new DbField2CSharpInfo("smallmoney", "decimal", typeof(decimal), "SqlDbType.SmallMoney") },
            { "sql_variant", new DbField2CSharpInfo("sql_variant", "object", typeof(object), "SqlDbType.Variant") },
            { "text", new DbField2CSharpInfo("text", "string", typeof(string), "SqlDbType.Text") },
            { "time", new DbField2CSharpInfo("time", "TimeSpan", typeof(TimeSpan), "SqlDbType.Time") },
            { "timestamp", new DbField2CSharpInfo("timestamp", "byte[]", typeof(byte[]), "SqlDbType.Timestamp") },
            { "tinyint", new DbField2CSharpInfo("tinyint", "byte", typeof(byte), "SqlDbType.TinyInt") },
            { "uniqueidentifier", new DbField2CSharpInfo("uniqueidentifier", "Guid", typeof(Guid), "SqlDbType.UniqueIdentifier") },
            { "varbinary", new DbField2CSharpInfo("varbinary", "byte[]", typeof(byte[]), "SqlDbType.VarBinary") },
            { "varchar", new DbField2CSharpInfo("varchar", "string", typeof(string), "SqlDbType.VarChar") },
            { "xml", new DbField2CSharpInfo("xml", "string", typeof(string), "SqlDbType.Xml") }
        };
    }
}
