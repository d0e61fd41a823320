/*
 * Database reader for the case where there is no database. Initialization finishes at once, there
 * are no database names, the connection test passes and every field maps to string. Foreign keys
 * and add-new maps are left empty, so templates can run with no server.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DbModels.Connectoin;

namespace DbModels
{
    /// <summary>
    /// 空数据库的读取类：没有数据库可读
    /// </summary>
    public class NoneDbInfo : DbInfoBase
    {
        /// <summary>
        /// 没有数据库，直接回调
        /// </summary>
        public override void InitDbs(Action InitDbAfter)
        {
            // The busy flag is cleared before the callback, so the callback sees initialization as
            // finished.
            IsBusyInitDb = false;
            InitDbAfter?.Invoke();
        }

        protected override void InitTableInfo(string dbname)
        {
            // The database info holds only its name and has no tables.
            AdapterInfoMation.DatabaseInfo = new DatabaseInfo { DbName = dbname };
        }

        /// <summary>
        /// 字段都按字符串处理
        /// </summary>
        public override DbField2CSharpInfo GetFiledType(FieldInfo fieldInfo)
        {
            // The first argument keeps the field's own type name, while the C# type is always
            // string with DbType.String.
            return new DbField2CSharpInfo(fieldInfo.FieldType, "string", typeof(string), "DbType.String");
        }

        /// <summary>
        /// 没有要连接的数据库
        /// </summary>
        public override bool TestConn()
        {
            return true;
        }

        public override string[] GetDbNames(bool IsTestAfter)
        {
            return new string[0];
        }

        public override ConnectoinBase GetConnecionInfo()
        {
            // Falls back to a new NoneSql when there is no adapter info or no connection on it.
            return AdapterInfoMation?.Connectoin ?? new NoneSql();
        }

        /// <summary>
        /// 没有连接参数可编辑
        /// </summary>
        public override FrameworkElement GetEditConnectionElement()
        {
            return null;
        }

        public override FrameworkElement GetIcon()
        {
            return null;
        }

        /// <summary>
        /// Parameters use the "@" prefix.
        /// </summary>
        public override string SqlParameter => "@";

        /// <summary>
        /// Returns only the prefix and ignores the field name.
        /// </summary>
        public override string GetLocalSymbol(string fieldName)
        {
            return SqlParameter;
        }

        /// <summary>
        /// Field names are used as they are, without quoting.
        /// </summary>
        public override string GetLocalSqlField(string fieldName)
        {
            return fieldName;
        }

        public override string DbTypeName => "None";

        /// <summary>
        /// Adds no foreign keys.
        /// </summary>
        protected override void InitForeignKey(FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
        }

        /// <summary>
        /// Returns an empty map, so there are no new files to add.
        /// </summary>
        public override Dictionary<string, Func<byte[]>> GetAddNewMaps()
        {
            return new Dictionary<string, Func<byte[]>>();
        }
    }
}
