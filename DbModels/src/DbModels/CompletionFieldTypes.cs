namespace DbModels {
	/// <summary>
	/// 去补全的字段类型
	/// </summary>
	public enum CompletionFieldTypes {
		/// <summary>
		/// 类
		/// </summary>
		CLASS,
		/// <summary>
		/// 方法
		/// </summary>
		METHOD,
		/// <summary>
		/// 属性
		/// </summary>
		PROPERTY,

		/// <summary>
		/// Completion kind for HTML items, kept apart from the other kinds.
		/// </summary>
		HTML,

		HTMLGreen,

		/// <summary>
		/// 枚举
		/// </summary>
		ENUM,

		// 代码提示列表中的名称
		Class = CLASS,
		Method = METHOD,
		Props = PROPERTY,
		Html = HTML,
		HtmlGreenAdd = HTMLGreen,
		Var = ENUM
	}
}
