using LYPUtils.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalveLor;

namespace DbModels.Connectoin
{
    /// <summary>
    /// Base for one saved database connection; the edit fields raise change notifications through
    /// SetProperty so bound WPF views refresh. JSON reads come back as the class registered for
    /// the saved DbTypes.
    /// </summary>
    [JsonConverter(typeof(JsonConnectoinBaseConverter))]
    public abstract class ConnectoinBase : BindBase
    {
        /// <summary>
        /// Shared across all instances and not synchronized, so fill it once before concurrent
        /// reads.
        /// </summary>
        public static Dictionary<DbTypes, Type> DicTypes = new Dictionary<DbTypes, Type>();


        /// <summary>
        /// Fixed at construction; a connection never changes its database type afterwards.
        /// </summary>
        readonly DbTypes _DbTypes;
        Type _IDbInfoType;
        string _Name;
        string _guid;
        string _Host;
        string _Port;
        string _UserName;
        string _Pwd;
        string _DbName;
        string _NameSpace;
        string _UnicodeIconText;
        SolidColorBrush _ForeColor;

        /// <summary>
        /// 获取连接字符串（EF连接）
        /// </summary>
        /// <returns></returns>
        public abstract string GetConnectoinString();

        /// <summary>
        /// 获取连接字符串(代码生成)
        /// </summary>
        /// <returns></returns>
        public abstract string GetConnectoinStringForTemplate();


        /// <param name="_IDbInfoType">获得数据库底层类型，便于数据库提取</param>
        public ConnectoinBase(Type _IDbInfoType, DbTypes dbTypes)
        {
            this._DbTypes = dbTypes;
            // Assigned through the property, which has no notification, so nothing bound is told
            // of this value.
            this.IDbInfoType = _IDbInfoType;
        }


       public DbTypes DbTypes => _DbTypes;

        /// <summary>
        /// 连接的名称
        /// </summary>
        public string Name { get => _Name; set => SetProperty(ref _Name, value); }

        /// <summary>
        /// Lower-case name kept as is, since serialized settings are matched by property name.
        /// </summary>
        public string guid { get => _guid; set => SetProperty(ref _guid, value); }
        public string Host { get => _Host; set => SetProperty(ref _Host, value); }
        public string Port { get => _Port; set => SetProperty(ref _Port, value); }
        public string UserName { get => _UserName; set => SetProperty(ref _UserName, value); }
        public string Pwd { get => _Pwd; set => SetProperty(ref _Pwd, value); }
        public string DbName { get => _DbName; set => SetProperty(ref _DbName, value); }
        /// <summary>
        /// 生成代码的命名空间
        /// </summary>
        public string NameSpace { get => _NameSpace; set => SetProperty(ref _NameSpace, value); }
        /// <summary>
        /// Plain setter with no change notification, so the UI will not refresh when this is
        /// reassigned.
        /// </summary>
        public Type IDbInfoType { get => _IDbInfoType; set => _IDbInfoType = value; }

        /// <summary>
        /// Display-only values set by subclasses; excluded from JSON so a brush never goes into
        /// saved settings.
        /// </summary>
        /// <summary>
        /// 读取连接的标识，新连接没有时生成
        /// </summary>
        public void Read()
        {
            if (string.IsNullOrEmpty(guid))
                guid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 编辑连接参数的界面，由连接的数据库读取类提供
        /// </summary>
        public static FrameworkElement GetUI(ConnectoinBase model)
        {
            var dbInfo = DbInfoResolveFactory.GetDbInfo(model);
            new AdapterInfo(model, dbInfo);
            return dbInfo.GetEditConnectionElement();
        }

        [JsonIgnore]
        public string UnicodeIconText { get => _UnicodeIconText; protected set => _UnicodeIconText = value; }
        [JsonIgnore]
        public SolidColorBrush ForeColor { get => _ForeColor; protected set => _ForeColor = value; }
    }
}
