using CodeGeneration.Properties.Langs;

namespace GalveLor.OLangControlLib
{
    /// <summary>
    /// 界面文字
    /// </summary>
    public class StringResource
    {
        /// <summary>
        /// 按名称取Lang中的文字
        /// </summary>
        public static string Get(string name)
        {
            return Lang.ResourceManager.GetString(name, Lang.Culture);
        }
    }
}
