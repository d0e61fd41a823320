/*
 * Reads a saved generation plan out of the generic DicsModel record through extension properties.
 * Each property maps one stored field: the name, the connection id, the table list or the output
 * items. Nothing is cached, so every read looks up or deserializes again.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DbModels.MainWinCls;
using Newtonsoft.Json;
using SaveData.Model;

namespace DbModels
{
    /// <summary>
    /// 保存的生成方案：名称、连接、选中的表、输出项（见 PlCreModel.ToDicsModel）
    /// </summary>
    public static class DicsModelExtends
    {
        extension(DicsModel dicsModel)
        {
            /// <summary>
            /// 方案名称
            /// </summary>
            public string ModelName => dicsModel.SaveName;

            /// <summary>
            /// 方案的连接，在保存的连接中按标识查找
            /// </summary>
            public AdapterInfo AdapterInfo => Commons.SaveInfo?.ObsCons?.FirstOrDefault(a => a.AdapterGUID == dicsModel.ConnsUid);

            /// <summary>
            /// 方案中选中的表，以逗号分隔
            /// </summary>
            public string TableGenCode => dicsModel.Data1;

            /// <summary>
            /// 方案的输出项
            /// </summary>
            public ObservableCollection<PlOutFileInfo> PlOutFileInfos => string.IsNullOrEmpty(dicsModel.SaveContent)
                ? new ObservableCollection<PlOutFileInfo>()
                : JsonConvert.DeserializeObject<ObservableCollection<PlOutFileInfo>>(dicsModel.SaveContent);
        }
    }
}
