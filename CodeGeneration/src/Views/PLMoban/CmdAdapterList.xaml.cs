/*
 * Dialog that lists connections to distribute to. SetAdapters fills the list and sets single or
 * multiple selection. The confirm button copies the selection into ObsAdapterInfos and closes with
 * a true result, so callers read ObsAdapterInfos after ShowDialog returns true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DbModels;
using MahApps.Metro.Controls;

namespace CodeGeneration.Views.PLMoban
{
    /// <summary>
    /// 选择要分发到的连接
    /// </summary>
    public partial class CmdAdapterList : MetroWindow
    {
        public CmdAdapterList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 分发的输出位置
        /// </summary>
        public string OutPath
        {
            get { return tbOutPath.Text; }
            set { tbOutPath.Text = value; }
        }

        /// <summary>
        /// 选择的连接
        /// </summary>
        public List<AdapterInfo> ObsAdapterInfos { get; private set; } = new List<AdapterInfo>();

        /// <summary>
        /// 可选的连接（重复的只列一次）
        /// </summary>
        /// <param name="adapters">连接</param>
        /// <param name="isSelectAll">全部预先选中</param>
        /// <param name="isSingle">只能选一个</param>
        public void SetAdapters(List<AdapterInfo> adapters, bool isSelectAll, bool isSingle)
        {
            lbAdapters.SelectionMode = isSingle ? SelectionMode.Single : SelectionMode.Multiple;
            // Null entries are dropped, and Distinct uses AdapterInfo's equality, so the same
            // object given twice is listed once.
            lbAdapters.ItemsSource = adapters.Where(a => a != null).Distinct().ToList();
            // ListBox.SelectAll throws in Single mode, so preselecting happens only when several
            // items may be chosen.
            if (isSelectAll && !isSingle)
            {
                lbAdapters.SelectAll();
            }
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            ObsAdapterInfos = lbAdapters.SelectedItems.Cast<AdapterInfo>().ToList();
            DialogResult = true;
        }
    }
}
