namespace DbModels {
    /// <summary>
    /// 表类型
    /// </summary>
    public enum TableTypes {
        /// <summary>
        /// None is 0, so it is the default for an unset TableTypes field.
        /// </summary>
        None,
        Table,
        View,
        /// <summary>
        /// 没有选中表时生成用的临时表
        /// </summary>
        Other
    }
}
