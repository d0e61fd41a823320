namespace SaveData.Yun
{
    /// <summary>
    /// 云同步的服务访问
    /// </summary>
    public class GalveLorHandle
    {
        /// <summary>
        /// 云目录的下载
        /// </summary>
        public WebSupport WebSupport { get; } = new WebSupport();
    }
}
