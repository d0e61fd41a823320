namespace CodeGeneration.Properties.Langs
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Lang.resx 中的界面文字
    /// </summary>
    internal static class Lang
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("CodeGeneration.Properties.Langs.Lang", typeof(Lang).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string Ver
        {
            get { return ResourceManager.GetString("Ver", Culture); }
        }

        internal static string Gbxz
        {
            get { return ResourceManager.GetString("Gbxz", Culture); }
        }

        internal static string QrBch
        {
            get { return ResourceManager.GetString("QrBch", Culture); }
        }

        internal static string DYMBa
        {
            get { return ResourceManager.GetString("DYMBa", Culture); }
        }

        internal static string Ts
        {
            get { return ResourceManager.GetString("Ts", Culture); }
        }

        internal static string BcSb
        {
            get { return ResourceManager.GetString("BcSb", Culture); }
        }

        internal static string ZdyMb
        {
            get { return ResourceManager.GetString("ZdyMb", Culture); }
        }

        internal static string LogError2
        {
            get { return ResourceManager.GetString("LogError2", Culture); }
        }

        internal static string TisOfUpdate1
        {
            get { return ResourceManager.GetString("TisOfUpdate1", Culture); }
        }

        internal static string TisOfUpdate2
        {
            get { return ResourceManager.GetString("TisOfUpdate2", Culture); }
        }
    }
}
