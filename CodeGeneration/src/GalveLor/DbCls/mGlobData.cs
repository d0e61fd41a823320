namespace GalveLor.DbCls
{
    /// <summary>
    /// 窗体之间传递的数据
    /// </summary>
    public static class mGlobData
    {
        /// <summary>
        /// 要下载的库房项目（序列化的SharesEntity）
        /// </summary>
        public static string BindFilesSerize { get; set; }
    }
}
