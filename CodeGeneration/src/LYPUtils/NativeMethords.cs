namespace LYPUtils
{
    /// <summary>
    /// 系统功能
    /// </summary>
    public static class NativeMethords
    {
        /// <summary>
        /// 用系统关联的程序打开文件
        /// </summary>
        public static void OpenFileDefaultAppOpen(string file)
        {
            ProcessHelper.DoStart(file);
        }
    }
}
