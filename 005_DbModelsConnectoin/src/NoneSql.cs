using DbModels;
namespace DbModels.Connectoin
{
	public class NoneSql:ConnectoinBase
	{
		static NoneSql()
		{
			// Registration happens only when NoneSql is first touched; the indexer overwrites any
			// earlier None entry.
			ConnectoinBase.DicTypes[DbTypes.None] = typeof(NoneSql);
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
