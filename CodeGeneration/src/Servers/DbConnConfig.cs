/*
 * Supplies the saved connection set used for generation.
 */
using CodeGeneration.ViewModels;
using CodeGeneration.Views;
using DbModels;

namespace CodeGeneration.Servers
{
    /// <summary>
    /// 生成用的连接
    /// </summary>
    public class DbConnConfig
    {
        /// <summary>
        /// 保存的连接
        /// </summary>
        public SaveConnInfo Db
        {
            // Falls back from the shared SaveInfo to the main window's view model and then to an
            // empty connection list, so Db is never null.
            get { return DbModels.Commons.SaveInfo ?? (MainWindow.winRef?.DataContext as MainWindowViewModel)?.SaveInfoMation ?? new SaveConnInfo { ObsCons = new System.Collections.ObjectModel.ObservableCollection<AdapterInfo>() }; }
        }
    }
}
