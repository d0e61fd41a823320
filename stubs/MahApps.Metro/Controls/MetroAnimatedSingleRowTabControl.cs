// Stand-in for MahApps.Metro's MetroAnimatedSingleRowTabControl (MahApps.Metro.Controls); not the real library.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A tab control with its tabs on one row; a plain WPF tab control.
    /// </summary>
    public class MetroAnimatedSingleRowTabControl : TabControl
    {
    }
}
