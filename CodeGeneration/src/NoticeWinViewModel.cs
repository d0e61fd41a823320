namespace CodeGeneration
{
    /// <summary>
    /// 通知窗口的内容
    /// </summary>
    public class NoticeWinViewModel
    {
        public NoticeWinViewModel(string message)
        {
            Message = message;
        }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; }
    }
}
