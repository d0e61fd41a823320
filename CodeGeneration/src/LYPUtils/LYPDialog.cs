namespace LYPUtils
{
    /// <summary>
    /// 提示对话框
    /// </summary>
    public static class LYPDialog
    {
        /// <summary>
        /// 显示提示
        /// </summary>
        public static void ShowMsg(string message)
        {
            MsgBox.Info(message);
        }
    }
}
