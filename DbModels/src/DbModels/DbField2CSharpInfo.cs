/*
 * Describes how one database column maps to C#: the column name, the C# text emitted for it, its
 * CLR type and a SqlDbType name. CSharpFiled and CSharpField read and write the same backing
 * field, so setting either one changes both. The Complation attributes tag most properties with
 * CompletionFieldTypes.PROPERTY and a description. CSharpCanNullableField derives a nullable form
 * of the text from the CLR type.
 */
using System;

namespace DbModels
{
    using LYPUtils;

    /// <summary>
    /// 数据库字段类型转C#类型
    /// </summary>
    public class DbField2CSharpInfo
    {
        string cSharpFiled;
        /// <summary>
        /// C#字段
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "C#字段")]
        public string CSharpFiled
        {
            get { return cSharpFiled; }
            set { cSharpFiled = value; }
        }

        /// <summary>
        /// C#字段
        /// </summary>
        public string CSharpField
        {
            get { return cSharpFiled; }
            set { cSharpFiled = value; }
        }

        /// <summary>
        /// C#可空字段，值类型加上?
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "C#可空字段")]
        public string CSharpCanNullableField
        {
            // A value type gets a question mark: CSharpType typeof(int) with text "int" gives
            // "int?", while typeof(string) or a null type leaves the text unchanged.
            get { return CSharpType != null && CSharpType.IsValueType ? cSharpFiled + "?" : cSharpFiled; }
        }

        string dbField;
        /// <summary>
        /// 数据库的字段
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "数据库字段名")]
        public string DbField
        {
            get { return dbField; }
            set { dbField = value; }
        }

        Type cSharpType;
        /// <summary>
        /// C#类型
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "C#数据类型")]
        public Type CSharpType
        {
            get { return cSharpType; }
            set { cSharpType = value; }
        }

        string sqlDbTypeStr;
        /// <summary>
        /// 数据库的类型
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "SqlDbType类型字符串")]
        public string SqlDbTypeStr
        {
            get { return sqlDbTypeStr; }
            set { sqlDbTypeStr = value; }
        }

        /// <summary>
        /// The parameter order puts the column name first, then the C# text, the CLR type and the
        /// SqlDbType name.
        /// </summary>
        public DbField2CSharpInfo(string dbField, string csharpFiled, Type cSharpType, string sqlDbTypeStr)
        {
            this.CSharpFiled = csharpFiled;
            this.DbField = dbField;
            this.CSharpType = cSharpType;
            this.SqlDbTypeStr = sqlDbTypeStr;
        }
    }
}
