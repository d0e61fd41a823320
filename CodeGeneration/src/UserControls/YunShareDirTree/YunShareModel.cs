using System.Collections.ObjectModel;
using System.Windows.Media;
using GalveLor.Entity;

namespace CodeGeneration.UserControls.YunShareDirTree
{
    /// <summary>
    /// 共享历史树的节点：共享的项目或其中的文件
    /// </summary>
    public class YunShareModel
    {
        /// <summary>
        /// 显示的名称
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public ImageSource Icon { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<YunShareModel> ObsChilds { get; set; }

        /// <summary>
        /// 是否是项目（根节点）
        /// </summary>
        public bool IsRoot { get; set; }

        /// <summary>
        /// 共享的项目
        /// </summary>
        public SharesEntity Yun { get; set; }
    }
}
