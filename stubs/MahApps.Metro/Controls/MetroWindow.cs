// Stand-in for MahApps.Metro's MetroWindow (MahApps.Metro.Controls); not the real library.
using System.Windows;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// The program's window base; a plain WPF window.
    /// </summary>
    public class MetroWindow : Window
    {
    }
}
