/*
 * Describes one database table: its kind, name, engine, schema, remark and column list. Each
 * property is tagged with a Complation attribute naming its completion kind and a description.
 */
using SaveData.BaseDatas;
using System.Collections.Generic;

namespace DbModels
{
    public class TableInfomation
    {
        TableTypes _TableTypes;
        /// <summary>
        /// Stays null until LisFields is assigned; the constructor sets only the table type, so
        /// code that iterates the fields needs the list filled first.
        /// </summary>
        List<FieldInfo> _LisFields;
        string _TableName;
        string _ENGINE;
        string _SchemaName;
        string _Remark;

        [Complation(CompletionFieldTypes.ENUM, Description = "表类型")]
        public TableTypes TableTypes
        {
            get
            {
                return _TableTypes;
            }

            set
            {
                _TableTypes = value;
            }
        }
        [Complation(CompletionFieldTypes.CLASS, Description = "字段列表")]
        public List<FieldInfo> LisFields
        {
            get
            {
                return _LisFields;
            }

            set
            {
                _LisFields = value;
            }
        }
        [Complation(CompletionFieldTypes.PROPERTY, Description = "表名")]
        public string TableName
        {
            get
            {
                return _TableName;
            }

            set
            {
                _TableName = value;
            }
        }
        [Complation(CompletionFieldTypes.PROPERTY, Description = "引擎")]
        public string ENGINE
        {
            get
            {
                return _ENGINE;
            }

            set
            {
                _ENGINE = value;
            }
        }
        [Complation(CompletionFieldTypes.PROPERTY, Description = "模式名")]
        public string SchemaName
        {
            get
            {
                return _SchemaName;
            }

            set
            {
                _SchemaName = value;
            }
        }
        [Complation(CompletionFieldTypes.PROPERTY, Description = "表备注")]
        public string Remark
        {
            get
            {
                return _Remark;
            }

            set
            {
                _Remark = value;
            }
        }
        /// <summary>
        /// TableTypes is required at construction; every other value is set afterwards.
        /// </summary>
        public TableInfomation(TableTypes tableTypes)
        {
            this.TableTypes = tableTypes;
        }
    }
}
