using System.Reflection;

namespace GalveLor.OLangControlLib
{
    /// <summary>
    /// 程序信息
    /// </summary>
    public static class CommondHelper
    {
        /// <summary>
        /// 本地程序的版本
        /// </summary>
        public static string LocalVer
        {
            get { return Assembly.GetEntryAssembly()?.GetName().Version?.ToString(); }
        }
    }
}
