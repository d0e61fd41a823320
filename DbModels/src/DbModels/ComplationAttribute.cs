/*
 * Attribute that tags a member with a CompletionFieldTypes kind, fixed when the attribute is
 * applied, plus an optional description and parameter text set as named arguments. Config,
 * FieldInfo and ForeignKey put it on their members.
 */
using System;

namespace DbModels
{
    /// <summary>
    /// 作用于自动生成注释
    /// </summary>
    public class ComplationAttribute : Attribute
    {
        /// <summary>
        /// Readonly and set only by the constructor, so the kind cannot change after the attribute
        /// is created.
        /// </summary>
        private readonly CompletionFieldTypes _filedTypes;

        /// <summary>
        /// 自动完成注解构造器
        /// </summary>
        /// <param name="filedTypes"></param>
        public ComplationAttribute(CompletionFieldTypes filedTypes)
        {
            this._filedTypes = filedTypes;
        }

        /// <summary>
        /// 字段类型
        /// </summary>
        public CompletionFieldTypes FiledTypes
        {
            get { return this._filedTypes; }
        }

        private string _Description;
        /// <summary>
        /// 字段描述
        /// </summary>
        public string Description
        {
            get { return this._Description; }
            set { this._Description = value; }
        }


        /// <summary>
        /// Stays null unless the attribute usage sets it as a named argument.
        /// </summary>
        private string _MethodParam;
        /// <summary>
        /// 参数标注(只适用于[字段类型]为[方法])
        /// </summary>
        public string MethodParam
        {
            get { return this._MethodParam; }
            set { this._MethodParam = value; }
        }        
    }
}
