using GalveLor;
using Newtonsoft.Json;
using SaveData.BLL;
using SaveData.Model;
using System.Collections.Generic;

namespace LYPrism
{
    /// <summary>
    /// 用户设置，保存在本地数据库
    /// </summary>
    public class UserSetting
    {
        /// <summary>
        /// 本地数据库中的保存名
        /// </summary>
        const string SaveName = "UserSetting";

        /// <summary>
        /// Cached for the whole process; the database is not read again.
        /// </summary>
        static UserSetting _Instance;

        /// <summary>
        /// 当前设置，第一次使用时从本地数据库读取
        /// </summary>
        public static UserSetting Instance
        {
            get
            {
                if (_Instance == null)
                {
                    var saved = new DicsBLL().GetModel(SaveName);
                    // Content is the JSON written by Save; renamed properties lose their saved
                    // values.
                    _Instance = saved == null ? new UserSetting() : JsonConvert.DeserializeObject<UserSetting>(saved.SaveContent);
                }
                return _Instance;
            }
        }

        /// <summary>
        /// 上次打开的模板目录
        /// </summary>
        public string LastOpenDir { get; set; }

        /// <summary>
        /// 打开过的模板目录
        /// </summary>
        public List<string> LastOpenDirHis { get; set; }

        /// <summary>
        /// 上次的布局文件
        /// </summary>
        public string LastOpenLayoutPath { get; set; }

        /// <summary>
        /// 自定义模版目录
        /// </summary>
        public string TemplateDir { get; set; }

        /// <summary>
        /// 输出目录
        /// </summary>
        public string OutPutDir { get; set; }

        /// <summary>
        /// 记住的登录名或邮箱
        /// </summary>
        public string LoginName { get; set; }

        /// <summary>
        /// 下次启动时登录
        /// </summary>
        public bool IsAutoLogin { get; set; }

        /// <summary>
        /// 当前用户，即VipHelper.User
        /// </summary>
        [JsonIgnore]
        public UserModel User
        {
            // Not saved: always read from VipHelper.
            get { return VipHelper.User; }
            // Setting raises VipHelper.UserChanged.
            set { VipHelper.User = value; }
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        public void Save()
        {
            // Writes every property except User, replacing the row stored under SaveName.
            new DicsBLL().dal.UpdateOrAddBySaveName(new DicsModel { SaveName = SaveName, SaveContent = JsonConvert.SerializeObject(this) });
        }
    }
}
