using MahApps.Metro.Controls;

namespace CodeGeneration.Views
{
    public partial class AutoCombineWin : MetroWindow
    {
    }
}
