namespace GalveLor.DbCls
{
    /// <summary>
    /// 下载后要刷新的本地信息
    /// </summary>
    public enum enDbType
    {
        /// <summary>
        /// 共享的项目
        /// </summary>
        Shares,
        /// <summary>
        /// 编辑过的模板
        /// </summary>
        vipchnageeditdb,
        /// <summary>
        /// 下载日期
        /// </summary>
        ss_Date
    }
}
