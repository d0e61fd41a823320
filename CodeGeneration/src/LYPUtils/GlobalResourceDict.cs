namespace LYPUtils
{
    /// <summary>
    /// 界面上共用的提示文字
    /// </summary>
    public static class GlobalResourceDict
    {
        /// <summary>
        /// 联网时的忙碌提示
        /// </summary>
        public const string NetworkLoadingInfo = "正在联网，请稍后...";

        /// <summary>
        /// 输入不完整时的提示
        /// </summary>
        public const string CheckInputLegal = "请检查输入，每一项都不能为空";
    }
}
