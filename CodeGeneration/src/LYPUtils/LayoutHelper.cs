/*
 * Converts an old layout file in place. Every ExternalSave element beside the given one is renamed
 * to LayoutDocument, and the whole XML document is saved over the last opened layout path.
 */
using LYPrism;
using System.Xml.Linq;

namespace LYPUtils
{
    /// <summary>
    /// 旧格式布局文件的转换
    /// </summary>
    public static class LayoutHelper
    {
        /// <summary>
        /// 旧格式中文档保存为ExternalSave：改为LayoutDocument写回当前布局文件，使文档面板有内容
        /// </summary>
        public static void UpdateTopLayout(XElement externalSave)
        {
            if (externalSave == null)
                return;
            // The parent's elements include externalSave itself, so it is renamed too. The element
            // must have a parent and belong to an XDocument.
            foreach (var element in externalSave.Parent.Elements("ExternalSave"))
                element.Name = "LayoutDocument";
            externalSave.Document.Save(UserSetting.Instance.LastOpenLayoutPath);
        }
    }
}
