// Stand-in for Xceed AvalonDock's XmlLayoutSerializer (Xceed.Wpf.AvalonDock.Layout.Serialization); not the real library.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    /// <summary>
    /// Saves a docking manager's layout to an XML file and loads it back. Each node is written as
    /// an element named after its type (LayoutRoot, LayoutPanel, LayoutDocumentPane, ...); contents
    /// keep their ContentId, Title and IsSelected.
    /// </summary>
    public class XmlLayoutSerializer
    {
        /// <summary>
        /// A serializer for the manager's layout.
        /// </summary>
        public XmlLayoutSerializer(DockingManager manager)
        {
            Manager = manager ?? throw new ArgumentNullException(nameof(manager));
        }

        /// <summary>
        /// The manager whose layout is saved or replaced.
        /// </summary>
        public DockingManager Manager { get; }

        /// <summary>
        /// Writes the manager's layout to the file.
        /// </summary>
        public void Serialize(string filepath)
        {
            new XDocument(ToXml(Manager.Layout)).Save(filepath);
        }

        /// <summary>
        /// Writes the manager's layout to the writer.
        /// </summary>
        public void Serialize(TextWriter writer)
        {
            new XDocument(ToXml(Manager.Layout)).Save(writer);
        }

        /// <summary>
        /// Replaces the manager's layout with the one the reader holds.
        /// </summary>
        public void Deserialize(TextReader reader)
        {
            Load(XDocument.Load(reader).Root, "the reader");
        }

        /// <summary>
        /// Replaces the manager's layout with the one in the file. A content whose ContentId is in
        /// the current layout is moved into the new one, once; other contents of the file are left out.
        /// </summary>
        public void Deserialize(string filepath)
        {
            Load(XDocument.Load(filepath).Root, filepath);
        }

        private void Load(XElement rootElement, string source)
        {
            var existing = Manager.Layout == null
                ? new Dictionary<string, LayoutContent>()
                : Manager.Layout.Descendents().OfType<LayoutContent>()
                    .Where(c => !string.IsNullOrEmpty(c.ContentId))
                    .GroupBy(c => c.ContentId)
                    .ToDictionary(g => g.Key, g => g.First());
            if (rootElement == null || rootElement.Name.LocalName != nameof(LayoutRoot))
            {
                throw new FormatException("The layout holds no LayoutRoot: " + source);
            }
            var root = new LayoutRoot();
            root.RootPanel = rootElement.Elements().Select(e => FromXml(e, existing)).OfType<LayoutPanel>().FirstOrDefault();
            Manager.Layout = root;
        }

        private static XElement ToXml(ILayoutElement element)
        {
            var xml = new XElement(TypeName(element));
            if (element is LayoutContent content)
            {
                if (content.ContentId != null)
                {
                    xml.SetAttributeValue(nameof(LayoutContent.ContentId), content.ContentId);
                }
                if (content.Title != null)
                {
                    xml.SetAttributeValue(nameof(LayoutContent.Title), content.Title);
                }
                if (content.IsSelected)
                {
                    xml.SetAttributeValue(nameof(LayoutContent.IsSelected), true);
                }
            }
            if (element is ILayoutContainer container)
            {
                foreach (var child in container.Children)
                {
                    xml.Add(ToXml(child));
                }
            }
            return xml;
        }

        /// <summary>
        /// The element name: the layout type the node is or derives from.
        /// </summary>
        private static string TypeName(ILayoutElement element)
        {
            switch (element)
            {
                case LayoutRoot _: return nameof(LayoutRoot);
                case LayoutPanel _: return nameof(LayoutPanel);
                case LayoutDocumentPane _: return nameof(LayoutDocumentPane);
                case LayoutAnchorablePane _: return nameof(LayoutAnchorablePane);
                case LayoutDocument _: return nameof(LayoutDocument);
                default: return element.GetType().Name;
            }
        }

        private static LayoutElement FromXml(XElement xml, Dictionary<string, LayoutContent> existing)
        {
            switch (xml.Name.LocalName)
            {
                case nameof(LayoutPanel):
                    var panel = new LayoutPanel();
                    AddChildren(panel, xml, existing);
                    return panel;
                case nameof(LayoutDocumentPane):
                    var documentPane = new LayoutDocumentPane();
                    AddChildren(documentPane, xml, existing);
                    return documentPane;
                case nameof(LayoutAnchorablePane):
                    var anchorablePane = new LayoutAnchorablePane();
                    AddChildren(anchorablePane, xml, existing);
                    return anchorablePane;
                case nameof(LayoutDocument):
                case nameof(LayoutAnchorable):
                    var contentId = (string)xml.Attribute(nameof(LayoutContent.ContentId));
                    LayoutContent content;
                    if (contentId == null || !existing.TryGetValue(contentId, out content))
                    {
                        return null;
                    }
                    existing.Remove(contentId);
                    content.IsActive = false;
                    content.Title = (string)xml.Attribute(nameof(LayoutContent.Title)) ?? content.Title;
                    content.IsSelected = (bool?)xml.Attribute(nameof(LayoutContent.IsSelected)) ?? false;
                    return content;
                default:
                    return null;
            }
        }

        private static void AddChildren<T>(LayoutGroup<T> group, XElement xml, Dictionary<string, LayoutContent> existing) where T : LayoutElement
        {
            foreach (var child in xml.Elements().Select(e => FromXml(e, existing)).OfType<T>())
            {
                group.Children.Add(child);
            }
        }
    }
}
