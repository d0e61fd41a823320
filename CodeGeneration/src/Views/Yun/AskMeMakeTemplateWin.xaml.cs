/*
 * Dialog window whose constructor creates a new AskMeMakeTemplateWinViewModel and attaches it
 * through SetView.
 */
using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using System.Windows;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// AskMeMakeTemplateWin.xaml 的交互逻辑
    /// </summary>
    public partial class AskMeMakeTemplateWin : MetroWindow
    {
        public AskMeMakeTemplateWin()
        {
            InitializeComponent();
            new AskMeMakeTemplateWinViewModel().SetView(this);
        }
    }
}
