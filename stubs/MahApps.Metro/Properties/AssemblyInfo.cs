// Stand-in for MahApps.Metro's XAML namespace mapping; not the real library.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
