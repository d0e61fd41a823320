namespace DbModels {
	/// <summary>
	/// 字段类型枚举
	/// </summary>
	public enum FiledType {
		/// <summary>
		/// 数据库类型为 int，转代码为 int
		/// </summary>
		Int,
		/// <summary>
		/// 数据库类型为 nvarchar，转换为 string
		/// </summary>
		VarChar,
		/// <summary>
		/// 数据库类型为 datetime，转换为 DateTime
		/// </summary>
		DateTime,
		/// <summary>
		/// 数据库类型为 DECIMAL，转换为 decimal
		/// </summary>
		Decimal,
		/// <summary>
		/// 数据库类型为 TINYINT，转换为 bool
		/// </summary>
		Bit,
	}
}
