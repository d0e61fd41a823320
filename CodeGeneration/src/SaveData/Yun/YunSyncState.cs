using System.Collections.Generic;
using GalveLor;

namespace SaveData.Yun
{
    /// <summary>
    /// 云同步在本地保存的信息：上次取得的云目录和文件，云目录对应的本地目录
    /// </summary>
    public class YunSyncState
    {
        /// <summary>
        /// 上次从服务取得的云目录和文件
        /// </summary>
        public RetTemplateList LastList { get; set; } = new RetTemplateList();

        /// <summary>
        /// 云目录（Guid）对应的本地目录
        /// </summary>
        public Dictionary<string, string> Paths { get; set; } = new Dictionary<string, string>();
    }
}
