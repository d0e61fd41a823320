/*
 * Base type for one dialog parameter: its kind, title and description, plus the abstract default
 * value and value setter that typed subclasses supply. A parameter is identified by its ParamType
 * and ParamTitle together. The ParamType set in the constructor is what JsonParamBaseConverter
 * reads back to choose the subclass when stored lists are deserialized.
 */
using Newtonsoft.Json.Linq;
using LYPUtils.Common;

namespace DbModels
{
    /// <summary>
    /// 代表一个参数项
    /// </summary>
    public abstract class ParamBase : BindBase
    {
        ParamType m_ParamType;
        string m_ParamTitle;
        string m_Description;

        /// <summary>
        /// 参数类型
        /// </summary>
        public ParamType ParamType
        {
            get
            {
                return m_ParamType;
            }

            set
            {
                m_ParamType = value;
            }
        }

        /// <summary>
        /// 参数名
        /// </summary>
        public string ParamTitle
        {
            get
            {
                return m_ParamTitle;
            }

            set
            {
                m_ParamTitle = value;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get
            {
                return m_Description;
            }

            set
            {
                m_Description = value;
            }
        }

        /// <summary>
        /// 有保存的值时也显示对话框
        /// </summary>
        public bool IsNeedDialog { get; set; }

        /// <summary>
        /// 参数名，对话框按它过滤
        /// </summary>
        public string ParamName
        {
            // Never null: a null title reads as an empty string.
            get { return ParamTitle ?? string.Empty; }
        }

        /// <summary>
        /// 默认值
        /// </summary>
        public abstract object Default { get; }

        /// <summary>
        /// 在参数对话框中设置值
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="used">所在的参数对话框</param>
        /// <param name="isDefault">是否恢复为默认值</param>
        public abstract void SetParam(object value, Param used, bool isDefault = false);

        /// <summary>
        /// 是否同一个参数：类型和参数名相同
        /// </summary>
        public bool IsSame(ParamBase paramBase)
        {
            // Compares titles with ordinal string equality, so titles differing only in case are
            // different parameters; a null paramBase throws.
            return ParamType == paramBase.ParamType && ParamTitle == paramBase.ParamTitle;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="paramType">参数类型</param>
        public ParamBase(ParamType paramType)
        {
            // Subclasses pass their fixed kind here; the public setter still lets deserialization
            // overwrite it.
            this.ParamType = paramType;
        }
    }

}
