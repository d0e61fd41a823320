using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// UpdateWin.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateWin : MetroWindow
    {
        /// <summary>
        /// The XAML-defined content exists only after InitializeComponent has run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UpdateWin()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Closing goes ahead as requested because e.Cancel is left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {

        }
    }
}
