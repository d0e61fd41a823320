/*
 * Window that runs automatic combining for the given generated files. The constructor builds the
 * view model with the files and the topmost flag, binds it to the window, and then gives it direct
 * references to named controls from the XAML so it can drive them itself.
 */
using System.Collections.Generic;
using CodeGeneration.ViewModels;
using DbModels.TemplateInfos;
using MahApps.Metro.Controls;

namespace CodeGeneration.Views
{
    /// <summary>
    /// AutoCombineWin.xaml 的交互逻辑
    /// </summary>
    public partial class AutoCombineWin : MetroWindow
    {
        /// <summary>
        /// 用生成的文件打开自动合并窗口
        /// </summary>
        public AutoCombineWin(IList<FileInfomation> files, bool topMost)
        {
            InitializeComponent();
            var viewModel = new AutoCombineWinViewModel { Files = files, TopMost = topMost };
            viewModel.SetView(this);
            // These control references are assigned after SetView, so code run inside SetView
            // cannot use them yet.
            viewModel.proPg1 = proPg1;
            viewModel.proPg2 = proPg2;
            viewModel.proPg3 = proPg3;
            viewModel.listBox45 = listBox45;
            viewModel.jiekou1page = jiekou1page;
            viewModel.jiekou2 = jiekou2;
            viewModel.jiekouverifypage = jiekouverifypage;
            viewModel.propg2eitherfirsthasok = propg2eitherfirsthasok;
            viewModel.sharesEither = sharesEither;
            viewModel.proPgedit = proPgedit;
            viewModel.proPgdel = proPgdel;
            viewModel.actStay = actStay;
        }
    }
}
