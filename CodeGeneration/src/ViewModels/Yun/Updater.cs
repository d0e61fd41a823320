namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// 程序更新的状态，由检查更新设置
    /// </summary>
    public class Updater
    {
        public static Updater Instance { get; } = new Updater();

        /// <summary>
        /// 是否正在下载主程序
        /// </summary>
        public bool IsDownloadMain { get; set; }

        /// <summary>
        /// 比当前版本新的版本数
        /// </summary>
        public int CountryUpdateValue { get; set; }

        /// <summary>
        /// 最新版本的说明
        /// </summary>
        public string UpdateText { get; set; }
    }
}
