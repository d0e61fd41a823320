namespace DbModels.Connectoin
{
    public class NoneSql : ConnectoinBase
    {
        /// <summary>
        /// Registers only when NoneSql is first touched, not at program start.
        /// </summary>
        static NoneSql()
        {
            ConnectoinBase.DicTypes[DbTypes.NONE] = typeof(NoneSql);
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
