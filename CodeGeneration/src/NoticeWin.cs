namespace CodeGeneration
{
    /// <summary>
    /// 通知窗口：只有“确定”的消息窗口
    /// </summary>
    public class NoticeWin : MessageBoxConfirmation
    {
        public NoticeWin(NoticeWinViewModel viewModel) : base(viewModel.Message, true)
        {
            DataContext = viewModel;
        }
    }
}
