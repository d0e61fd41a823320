namespace CodeGeneration.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Resources.resx 中的资源
    /// </summary>
    internal static class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("CodeGeneration.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static byte[] Copy_16x16
        {
            get { return (byte[])ResourceManager.GetObject("Copy_16x16", Culture); }
        }

        internal static byte[] Cut_16x16
        {
            get { return (byte[])ResourceManager.GetObject("Cut_16x16", Culture); }
        }

        internal static byte[] Paste_16x16
        {
            get { return (byte[])ResourceManager.GetObject("Paste_16x16", Culture); }
        }
    }
}
