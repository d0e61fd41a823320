/*
 * Dialog for filling in a DbModels.Param. ShowParam copies the param's model, params and title
 * into a new view model. It binds that view model as the DataContext, shows the window modally and
 * returns the result. Clicks move focus between the list and the search button. The title and
 * description boxes resize with the window.
 */
using CodeGeneration.ViewModels.GetParam;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CodeGeneration.Views.GetParam
{
    /// <summary>
    /// GetParamWin.xaml 的交互逻辑
    /// </summary>
    public partial class GetParamWin : MetroWindow
    {
        private GetParamWinViewModel viewModel;

        public GetParamWin()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 显示参数对话框（Param.Dialog），在界面线程；确定时为 true
        /// </summary>
        internal static bool? ShowParam(DbModels.Param param)
        {
            // Invoke runs synchronously on the UI thread, so a caller on another thread blocks
            // until the dialog closes.
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var viewModel = new GetParamWinViewModel { Param = param, GenerateModel = param.GenerateModel, OrgParams = param.Params, Title = param.Title };
                // The search starts empty each time the dialog opens.
                viewModel.SearchText = "";
                var win = new GetParamWin { ViewModel = viewModel };
                viewModel.SetView(win);
                return LYPUtils.WindowExtends.ShowD(win);
            });
        }

        internal GetParamWinViewModel ViewModel
        {
            get { return viewModel; }
            // Setting the DataContext here makes XAML bindings resolve against the view model.
            set { viewModel = value; DataContext = value; }
        }
        /// <summary>
        /// 移动光标到方法选择框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the click stops it from reaching the control, so the click only moves
            // focus. A click on the list focuses the search button, and any other sender focuses
            // the list.
            e.Handled = true;
            if (sender == lisBox)
            {
                this.btnSearch.Focus();
            }
            else
            {
                this.lisBox.Focus();
            }
        }

        private void MetroWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Widths follow the window: 60 narrower than it, as the 560 and 500 in the XAML.
            if (e.PreviousSize.Width < e.NewSize.Width)
            {
                // For example, a window grown to 620 wide gives both boxes a width of 560. A
                // change in height alone leaves the widths untouched.
                this.tbTitle.Width = e.NewSize.Width - 60;
                this.tbDescription.Width = e.NewSize.Width - 60;
            }
            else if (e.PreviousSize.Width > e.NewSize.Width)
            {
                this.tbTitle.Width = e.NewSize.Width - 60;
                this.tbDescription.Width = e.NewSize.Width - 60;
            }
        }
    }
}
