/*
 * Holds one database column's metadata for a data grid and for code generation, along with derived
 * C# type names and a mapping overlay for each generation run. The plain properties store what was
 * read about the column. The CSharp* properties derive type names from FieldType, IsNotNull and
 * the DbField2CSharp mapping. The underscore-prefixed members lay mapped names and flags over the
 * column's own values, and _ResetMap drops the map and every override so the next mapping starts
 * from the column values. The mapping members are kept out of JSON output.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using LYPUtils.Common;
using Newtonsoft.Json;


namespace DbModels
{
    /// <summary>
    /// 字段信息定义
    /// </summary>
    public class FieldInfo : CanCheckTreeBase
    {
        private string _ColName;
        /// <summary>
        ///     列名
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "列名")]
        [LYPUtils.DataGridText(HeaderName = "列名", ExcelHorizontalAlignment = HorizontalAlignment.Center,ElementStyle = "dgText")]
        public string ColName
        {
            get { return this._ColName; }
            set
            {
                this._ColName = value;
            }
        }

        /// <summary>
        /// 字段类型
        /// </summary>
        public string FiledType
        {
            // FiledType reads and writes the same _FieldType as FieldType, so setting either one
            // changes both; only FieldType carries the grid and completion attributes.
            get { return this._FieldType; }
            set
            {
                this._FieldType = value;
            }
        }

        private string _FieldType;
        /// <summary>
        ///     字段类型
        /// </summary>
        [LYPUtils.DataGridText(HeaderName = "字段类型", ExcelHorizontalAlignment = HorizontalAlignment.Center, ElementStyle = "dgText")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "字段类型")]
        public string FieldType
        {
            get { return this._FieldType; }
            set
            {
                this._FieldType = value;
            }
        }

        private int _Length;
        /// <summary>
        ///     最大长度
        /// </summary>
        [LYPUtils.DataGridText(HeaderName = "长度", ExcelHorizontalAlignment = HorizontalAlignment.Center, ElementStyle = "dgTextCenter")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "最大长度")]
        public int Length
        {
            get { return this._Length; }
            set
            {
                this._Length = value;
            }
        }

        private int _Precision;
        /// <summary>
        ///     小数位置
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "小数位置")]
        [LYPUtils.DataGridText(HeaderName = "小数", ExcelHorizontalAlignment = HorizontalAlignment.Center, ElementStyle = "dgTextCenter")]
        public int Precision
        {
            get { return this._Precision; }
            set
            {
                this._Precision = value;
            }
        }

        private bool _IsIdentification;
        /// <summary>
        ///     自动增长（标识）
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "自动增长（标识）")]
        [LYPUtils.DataGridEnum(HeaderName = "标识", ElementStyle = "dgComboBoxCenter", EnumString = "0# |1#√")]
        public bool IsIdentification
        {
            get { return this._IsIdentification; }
            set
            {
                this._IsIdentification = value;
            }
        }

        private bool _IsKey;
        /// <summary>
        ///     键
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "键")]
        [LYPUtils.DataGridEnum(HeaderName = "键", ElementStyle = "dgComboBoxCenter", EnumString = "0# |1#√")]
        public bool IsKey
        {

            get { return this._IsKey; }
            set
            {
                this._IsKey = value;
            }
        }

        /// <summary>
        /// True marks the column NOT NULL; the nullable derivations below use the negation of this
        /// flag.
        /// </summary>
        private bool _IsNotNull;
        /// <summary>
        ///     允许为空
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "允许为空")]
        [LYPUtils.DataGridEnum(HeaderName = "不是null", ElementStyle = "dgComboBoxCenter", EnumString = "0# |1#√")]
        public bool IsNotNull
        {
            get { return this._IsNotNull; }
            set
            {
                this._IsNotNull = value;
            }
        }

        private string _Default;
        /// <summary>
        ///     默认值
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "默认值")]
        [LYPUtils.DataGridText(HeaderName = "默认值", ExcelHorizontalAlignment = HorizontalAlignment.Center, ElementStyle = "dgTextCenter")]
        public string Default
        {
            get { return this._Default; }
            set
            {
                this._Default = value;
            }
        }

        private string _Remark;
        /// <summary>
        ///     备注
        /// </summary>
        [LYPUtils.DataGridText(HeaderName = "备注", ExcelHorizontalAlignment = HorizontalAlignment.Center, ElementStyle = "dgText")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "备注")]
        public string Remark
        {
            get { return this._Remark; }
            set
            {
                this._Remark = value;
            }
        }

        /// <summary>
        /// Must be set before CSharpCanNullableField, or CSharpCanNullableFiled for a non-datetime
        /// column, is read, because both dereference it.
        /// </summary>
        private DbField2CSharpInfo _DbField2CSharp;
        /// <summary>
        ///     数据至C#信息
        /// </summary>
        [Complation(CompletionFieldTypes.CLASS, Description = "数据至C#信息")]
        public DbField2CSharpInfo DbField2CSharp
        {
            get { return _DbField2CSharp; }
            set
            {
                this._DbField2CSharp = value;
            }
        }

        private ForeignKey _ForeignKey;
        /// <summary>
        /// 外键信息
        /// </summary>
        [Complation(CompletionFieldTypes.CLASS, Description = "外键信息")]
        public ForeignKey ForeignKey
        {
            get { return this._ForeignKey; }
            set { this._ForeignKey = value; }
        }

        private string _CSharpCanNullableFiled;

        public string CSharpCanNullableFiled
        {
            get
            {
                // The match is exact and case-sensitive: only "datetime" takes this branch, so
                // "DATETIME" or "datetime2" falls through to the DbField2CSharp mapping.
                if (FieldType == "datetime" && !IsNotNull) return CSharpDateTimeCanNullableFiled;
                // A "datetime" column reaches here only when IsNotNull is true, so it gets
                // "DateTime"; every other type returns CSharpField whatever its nullability.
                return FieldType == "datetime" ? "DateTime" : _DbField2CSharp.CSharpField;
            }
        }

        /// <summary>
        ///     可空字段
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "可空字段")]
        public string CSharpCanNullableField
        {
            get
            {
                // Picks the mapping's plain name for NOT NULL columns and its nullable name
                // otherwise, for every field type.
                return IsNotNull ? _DbField2CSharp.CSharpField : _DbField2CSharp.CSharpCanNullableField;
            }
        }


        private string _CSharpDateTimeCanNullableFiled;

        public string CSharpDateTimeCanNullableFiled
        {
            get { return this.IsNotNull ? "DateTime" : "DateTime?"; }
        }

        /// <summary>
        ///     C#可空字段,只有DateTime字段才可用
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "C#可空字段,只有DateTime字段才可用")]
        public string CSharpDateTimeCanNullableField
        {
            get
            {
                // Does not look at FieldType, so it returns a DateTime name for any column; the
                // result is the same as CSharpDateTimeCanNullableFiled.
                return IsNotNull ? "DateTime" : "DateTime?";
            }
        }

        private int _KeyIndex;
        /// <summary>
        ///     键序号
        /// </summary>
        [LYPUtils.DataGridText(HeaderName = "键序号", ElementStyle = "dgTextCenter")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "键序号")]
        public int KeyIndex
        {
            get { return this._KeyIndex; }
            set
            {
                this._KeyIndex = value;
            }
        }

        /// <summary>
        /// 通过Map获取值，没有找到，返回空
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "通过Map获取值，没有找到，返回空(温馨提示，使用前，请使用UseFieldMap方法注入Map)")]
        public string MapValue
        {
            // Looks up this column's ColName, unchanged, in _map; the result comes from whichever
            // map is current, and after _ResetMap that is a new empty Map.
            get { return _map[this.ColName]; }
        }

        /// <summary>
        /// 通过Map获取值，没有找到，返回同列名
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "通过Map获取值，没有找到，返回列名(温馨提示，使用前，请使用UseFieldMap方法注入Map)")]
        public string MapValueNotFoundRetunName
        {
            get { return _map[this.ColName, true]; }
        }

        /// <summary>
        /// JsonIgnore and internal keep the map out of serialized output, so Clone and saved JSON
        /// never carry it, and each instance starts with its own empty Map.
        /// </summary>
        [JsonIgnore]
        internal Map _map = new Map();

        /// <summary>
        /// 小写的列名，用于匹配映射
        /// </summary>
        [JsonIgnore]
        public string _FieldNameLower
        {
            // The null-conditional gives null for a null ColName instead of throwing.
            get { return ColName?.ToLower(); }
        }

        /// <summary>
        /// A null override means no mapping applies, and the three properties below fall back to
        /// the column's own values.
        /// </summary>
        string _MapFieldName;
        bool? _MapIsIdentification;
        bool? _MapIsNullable;

        /// <summary>
        /// 映射后的属性名，映射没有提到时为列名
        /// </summary>
        [JsonIgnore]
        public string _FieldName
        {
            // Example: with ColName "user_name" and no override, this returns "user_name"; after
            // it is set to "UserName", it returns "UserName" until _ResetMap.
            get { return _MapFieldName ?? ColName; }
            set { _MapFieldName = value; }
        }

        /// <summary>
        /// 映射后的属性是标识，映射没有提到时为字段自己的值
        /// </summary>
        [JsonIgnore]
        public bool _IsIdentificationProperty
        {
            // An override set to false hides a true IsIdentification, and the reverse also holds.
            get { return _MapIsIdentification ?? IsIdentification; }
            set { _MapIsIdentification = value; }
        }

        /// <summary>
        /// 映射后的属性可为空，映射没有提到时为字段自己的值
        /// </summary>
        [JsonIgnore]
        public bool _IsNullableProperty
        {
            // With IsNotNull true and no override this gives false; a set override wins whatever
            // IsNotNull holds.
            get { return _MapIsNullable ?? !IsNotNull; }
            set { _MapIsNullable = value; }
        }

        /// <summary>
        /// 清除上一次生成的映射
        /// </summary>
        internal void _ResetMap()
        {
            // Assigns a new Map instead of emptying the old one, so any holder of the previous Map
            // keeps its entries.
            _map = new Map();
            _MapFieldName = null;
            _MapIsIdentification = null;
            _MapIsNullable = null;
        }
    }
}
