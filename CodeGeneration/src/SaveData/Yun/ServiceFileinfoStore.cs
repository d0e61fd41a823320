/*
 * Wraps the locally saved cloud folder entries from SaveYunHandleUtils in an observable collection
 * for binding.
 */
using System.Collections.ObjectModel;
using DbModels;

namespace SaveData.Yun
{
    /// <summary>
    /// 本地保存的云目录
    /// </summary>
    public class ServiceFileinfoStore
    {
        /// <summary>
        /// 按上次取得的云目录和本地对应关系建立的树
        /// </summary>
        public ObservableCollection<ServiceFileinfo> LoadServiceFileInfos()
        {
            // Each call builds a new collection, so adding to or removing from one result does not
            // affect later calls.
            return new ObservableCollection<ServiceFileinfo>(SaveYunHandleUtils.LoadLocalServiceFileInfos());
        }
    }
}
