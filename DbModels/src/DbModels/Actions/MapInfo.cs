namespace DbModels.Actions
{
    /// <summary>
    /// 一个字段的映射
    /// </summary>
    public class MapInfo
    {
        /// <summary>
        /// 数据库中的名称
        /// </summary>
        public string OldName { get; set; }

        /// <summary>
        /// 映射后的名称
        /// </summary>
        public string NewName { get; set; }

        /// <summary>
        /// 主键
        /// </summary>
        public bool IsPrimary { get; set; }

        /// <summary>
        /// 标识（自增）
        /// </summary>
        public bool IsIdentification { get; set; }

        /// <summary>
        /// 不允许为空
        /// </summary>
        public bool NotNull { get; set; }
    }
}
