/*
 * Keeps the connection settings in a lazily loaded singleton backed by the local settings store.
 * The first use of Instance reads the saved record and deserializes it, or starts from defaults
 * when nothing is saved. SaveConnect writes the current values back under the same name.
 */
using Newtonsoft.Json;
using SaveData.BLL;
using SaveData.Model;

namespace DbModels.Applications
{
    /// <summary>
    /// 用户设置，保存在本地数据库
    /// </summary>
    public class SettingConfig
    {
        static SettingConfig _Instance;

        /// <summary>
        /// 当前设置，第一次使用时从本地数据库读取
        /// </summary>
        public static SettingConfig Instance
        {
            get { return _Instance ?? (_Instance = new SettingConfig()); }
        }

        /// <summary>
        /// 连接设置
        /// </summary>
        public ConnectionSetting ConnectionSetting { get; private set; }

        SettingConfig()
        {
            var saved = new DicsBLL().GetModel(ConnectionSetting.SaveName);
            // With no saved record, reading all databases starts as true and sorting starts as
            // false.
            ConnectionSetting = saved == null ? new ConnectionSetting() : JsonConvert.DeserializeObject<ConnectionSetting>(saved.SaveContent);
        }
    }

    /// <summary>
    /// 读取数据库时的设置
    /// </summary>
    public class ConnectionSetting
    {
        /// <summary>
        /// 本地数据库中的保存名
        /// </summary>
        internal const string SaveName = "ConnectionSetting";

        /// <summary>
        /// 读取全部数据库，否则只读取第一个
        /// </summary>
        public bool IsReadAllDbsGenerator { get; set; } = true;

        /// <summary>
        /// 数据表按名称排序
        /// </summary>
        public bool IsOrder { get; set; }

        /// <summary>
        /// 保存设置
        /// </summary>
        public void SaveConnect()
        {
            // Serializes the whole object, so every public property is stored; the const name is
            // not.
            new DicsBLL().dal.UpdateOrAddBySaveName(new DicsModel { SaveName = SaveName, SaveContent = JsonConvert.SerializeObject(this) });
        }
    }
}
