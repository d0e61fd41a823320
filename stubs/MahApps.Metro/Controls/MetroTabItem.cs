// Stand-in for MahApps.Metro's MetroTabItem (MahApps.Metro.Controls); not the real library.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A tab page; a plain WPF tab item.
    /// </summary>
    public class MetroTabItem : TabItem
    {
    }
}
