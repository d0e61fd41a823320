using SaveData.Helpers;

namespace SOLVARIAPrism.Helpers
{
    /// <summary>
    /// 程序信息
    /// </summary>
    public static class ApplicationHelper
    {
        /// <summary>
        /// 程序保存数据的目录
        /// </summary>
        public static string ApplicationFolder
        {
            get { return InitDb.GetSavePath(string.Empty).TrimEnd('\\', '/'); }
        }
    }
}
