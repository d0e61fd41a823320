/*
 * Typed base for parameters that hold a current value and a default of type T; Default exposes the
 * default boxed, and SetParam converts incoming dialog values to T.
 */
namespace DbModels
{
    /// <summary>
    /// 值类型的参数
    /// </summary>
    public abstract class ValueBase<T>:ParamBase
    {
        T _value;
        T defaultValue;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="paramType">参数类型</param>
        public ValueBase(ParamType paramType) : base(paramType)
        {
        }

        /// <summary>
        /// 值
        /// </summary>
        public T Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// 默认值
        /// </summary>
        public override object Default
        {
            get { return DefaultValue; }
        }

        /// <summary>
        /// 在参数对话框中设置值，显示随之刷新
        /// </summary>
        public override void SetParam(object value, Param used, bool isDefault = false)
        {
            // Null gives default(T); anything else goes through Convert.ChangeType, so "12"
            // becomes 12 for an int parameter while "abc" throws a FormatException. The used and
            // isDefault arguments are not read here.
            Value = value == null ? default(T) : (T)System.Convert.ChangeType(value, typeof(T));
            NotifyPorpertyChanged(nameof(Value));
        }

        /// <summary>
        /// 默认值
        /// </summary>
        public T DefaultValue
        {
            get
            {
                return defaultValue;
            }

            set
            {
                defaultValue = value;
            }
        }
    }
}
