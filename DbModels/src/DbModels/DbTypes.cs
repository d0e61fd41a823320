namespace DbModels {
	// 数据库类型
	public enum DbTypes {
		/// <summary>
		/// Explicit -1 keeps None outside the ordinal range, so Mysql starts at 0.
		/// </summary>
		None= -1,

		/// <summary>Mysql数据库</summary>
		Mysql,
		/// <summary>Sqlite数据库</summary>
		Sqlite,
		/// <summary>微软的SqlServer数据库</summary>
		MsSql,
		/// <summary>甲骨文数据库</summary>
		Oracle
	}
}
