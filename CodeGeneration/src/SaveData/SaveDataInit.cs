using SaveData.Yun;

namespace SaveData
{
    /// <summary>
    /// 本地保存的信息的入口
    /// </summary>
    public static class SaveDataInit
    {
        /// <summary>
        /// 云同步的本地信息
        /// </summary>
        public static ServiceFileinfoStore DbServiceMoel { get; } = new ServiceFileinfoStore();
    }
}
