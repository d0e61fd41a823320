/*
 * Connection type for DbTypes.None that returns null connection strings and registers itself in
 * the shared DicTypes map.
 */
using DbModels;
namespace DbModels.Connectoin
{
	/// <summary>
	/// 空数据库
	/// </summary>
	public class NoneSql:ConnectoinBase
	{
		/// <summary>
		/// Runs once on first use of NoneSql, so the DicTypes entry exists only after that.
		/// </summary>
		static NoneSql()
		{
			ConnectoinBase.DicTypes[DbTypes.None] = typeof(NoneSql);
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		public NoneSql() : base(typeof(NoneDbInfo), DbTypes.None)
		{
		}
		public override string GetConnectoinString()
		{
			return null;
		}
		public override string GetConnectoinStringForTemplate()
		{
			return null;
		}
	}
}
