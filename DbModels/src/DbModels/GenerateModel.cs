/*
 * Builds the model that a Razor template renders against. The constructor copies a table's fields
 * and names, plus its adapter's connection details, into plain properties. Template-callable
 * helpers, tagged with Complation for code completion, derive SQL text, parameter lists, field
 * subsets and field maps from LisFields, mostly through the database-specific DbInfoBase in
 * _dbInfo. Render reads a template file and passes its text and this model to the static
 * RenderFun, which must be assigned first. Parameter dialogs match against _LisSaveParams, and
 * maps are loaded from files under the template's Maps folder.
 */
using DbModels.Applications;
using DbModels.Connectoin;
using DbModels.TemplateInfos;
using Newtonsoft.Json;
using RazorEngine;
using RazorEngine.Configuration;
using RazorEngine.Templating;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace DbModels
{
    public class GenerateModel
    {
        /// <summary>
        /// 空模型
        /// </summary>
        public GenerateModel()
        {
        }

        /// <summary>
        /// 由表信息生成模型：表、字段，以及所在的数据库和连接（表没有所在连接时用给出的连接）
        /// </summary>
        public GenerateModel(TableInfo tableInfo, AdapterInfo adapterInfo = null)
        {
            TableInfo = tableInfo;
            TableName = tableInfo.TableName;
            TableType = tableInfo.TableTypes;
            // A table with no field list gets an empty list, so the loops below and in the helpers
            // never see null. That empty list is not written back to the table.
            LisFields = tableInfo.LisFields ?? new List<FieldInfo>();
            // 映射只对一次生成有效，新模型从字段自己的值开始
            LisFields.ForEach(f => f._ResetMap());
            DbName = tableInfo.DbName;
            // Without a DatabaseInfo, the table alone forms the all-tables list. The selected list
            // is then either that one table or empty, depending on its IsChecked.
            LisAllTableInfos = tableInfo.DatabaseInfo?.LisTableInfos ?? new List<TableInfo> { tableInfo };
            LisSelectTableInfos = LisAllTableInfos.Where(t => t.IsChecked).ToList();
            // The table's own adapter takes precedence, and the argument is used only when the
            // table has none. With neither, _dbInfo and the connection properties stay unset, and
            // the helpers that call _dbInfo need one of them.
            var adapter = tableInfo.DatabaseInfo?.AdapterInfo ?? adapterInfo;
            if (adapter != null)
            {
                _dbInfo = adapter.DbInfoBase;
                _conninfo = adapter.Connectoin;
                NameSpace = adapter.NameSpace;
                Host = _conninfo.Host;
                Port = _conninfo.Port;
                UserName = _conninfo.UserName;
                ConnectionString = _conninfo.GetConnectoinStringForTemplate();
                DbTypes = _conninfo.DbTypes;
                // The table's DbName wins; the connection's name fills in only when the table's is
                // null, so an empty string from the table is kept.
                DbName = DbName ?? _conninfo.DbName;
            }
        }

        /// <summary>
        /// 数据库中每一项（字段）的类型，用于代码提示
        /// </summary>
        [JsonIgnore]
        public Type DbItemModelType
        {
            get { return typeof(FieldInfo); }
        }

        /// <summary>
        /// 是否是显示了对话框
        /// </summary>
        [JsonIgnore]
        public bool _isNeedDialog = false;

        /// <summary>
        /// 通用数据库对象
        /// </summary>
        [JsonIgnore]
        public DbInfoBase _dbInfo { get; set; }

        /// <summary>
        /// 数据库连接信息
        /// </summary>
        [JsonIgnore]
        public ConnectoinBase _conninfo { get; set; }

        /// <summary>
        /// 模板信息
        /// </summary>
        [JsonIgnore]
        public TemplateInfo _templateInfo { get; set; }

        /// <summary>
        /// 参数列表对象
        /// </summary>
        [JsonIgnore]
        public List<List<ParamBase>> _LisSaveParams { get; set; } = new List<List<ParamBase>>();

        /// <summary>
        /// 当前参数位置
        /// </summary>
        [JsonIgnore]
        public int _CurrentParamsPos { get; set; }

        /// <summary>
        /// 模板文件的标识，按它恢复项目保存的参数
        /// </summary>
        public string Identification { get; set; }

        /// <summary>
        /// 保存的参数
        /// </summary>
        [JsonIgnore]
        public Documentation Documentation { get; set; } = new Documentation();

        #region WebApi专用

        /// <summary>
        /// 字段是否含有标识字段（自增字段）
        /// </summary>
        private bool? _IsHasIdentification;

        #endregion

        #region BaseFunc
        /// <summary>
        /// 定义配置
        /// </summary>
        [Complation(CompletionFieldTypes.CLASS, Description = "定义配置")]
        public Config Config { get; private set; } = new Config();

        /// <summary>
        /// 顶级命名空间，此处指定，则使用此处命名空间，
        ///                不指定，则使用全局设置命名空间。
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "顶级命名空间，此处指定，则使用此处命名空间，\n不指定，则使用全局设置命名空间。")]
        public string NameSpace { get; set; }

        /// <summary>
        /// 字段列表
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "字段列表")]
        public List<FieldInfo> LisFields { get; set; }

        /// <summary>
        /// 表名称
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "表名称")]
        public string TableName { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "数据库名称")]
        public string DbName { get; set; }

        /// <summary>
        /// 服务器主机或域名
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "服务器主机或域名")]
        public string Host { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "端口号")]
        public string Port { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "用户名")]
        public string UserName { get; set; }

        /// <summary>
        /// 连接信息
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "连接信息")]
        public string ConnectionString { get; set; }

        /// <summary>
        /// 数据表类型
        /// </summary>
        [Complation(CompletionFieldTypes.ENUM, Description = "数据表类型")]
        public TableTypes TableType { get; set; }

        /// <summary>
        /// 当前数据表信息
        /// </summary>
        [Complation(CompletionFieldTypes.CLASS, Description = "当前数据表信息")]
        public TableInfo TableInfo { get; set; }

        /// <summary>
        /// 数据库类型
        /// </summary>
        [Complation(CompletionFieldTypes.ENUM, Description = "数据库类型")]
        public DbTypes DbTypes { get; set; }

        /// <summary>
        /// 数据库下所有的表及视图信息
        /// </summary>
        [Complation(CompletionFieldTypes.CLASS, Description = "数据库下所有的表及视图信息")]
        public List<TableInfo> LisAllTableInfos { get; set; }

        /// <summary>
        /// 选择的数据库表或视图信息
        /// </summary>
        [Complation(CompletionFieldTypes.CLASS, Description = "选择的数据库表或视图信息")]
        public List<TableInfo> LisSelectTableInfos { get; set; }

        /// <summary>
        /// 获取Parameter字段表示形式，如Oracle为：,Mysql为@
        /// </summary>
        /// <param name="fieldInfo"></param>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = "获取Parameter字段表示形式，如Oracle为：,Mysql为@", MethodParam = "fieldInfo")]
        public string GetLocalSymbol(FieldInfo fieldInfo)
        {
            // The parameter name is the bare column name (see GetParameterField). The connected
            // database's DbInfoBase turns it into that database's parameter form.
            return _dbInfo.GetLocalSymbol(GetParameterField(fieldInfo));
        }

        /// <summary>
        /// 获取Sql程序字段表示形式（增加[]和""等）
        /// </summary>
        /// <param name="fieldInfo"></param>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = "获取Parameter字段表示形式，如Oracle为：,Mysql为@", MethodParam = "fieldInfo")]
        public string GetLocalSqlField(FieldInfo fieldInfo)
        {
            // Quoting of the column name is left to the database-specific DbInfoBase.
            return _dbInfo.GetLocalSqlField(fieldInfo.ColName);
        }

        /// <summary>
        /// 获取入参
        /// </summary>
        /// <param name="where"></param>
        /// <param name="needFieldInfos"></param>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = "获取入参", MethodParam = "out string where, out List<FieldInfo> needFieldInfos")]
        public string GetInParameter(out string where, out List<FieldInfo> needFieldInfos)
        {
            where = Environment.NewLine;
            // Example with fields Id (identity), Name and Age: Id is skipped, the return value is
            // "string[] Name,string[] Age", and where holds a leading newline and then one line
            // per kept field.
            StringBuilder stringBuilder = OpenSoftSets.ClearStringBuilder();
            bool IsHasIden = IsHasIdentification();
            List<FieldInfo> fieldInfos = new List<FieldInfo>();
            foreach (FieldInfo item in LisFields)
            {
                // A field is skipped only when it is an identity field, the same rule
                // GetFieldsIgnoreIdentification uses, so needFieldInfos matches that method's
                // result.
                if (IsHasIden && item.IsIdentification) continue;

                // args1 is used twice: as the C# parameter name in the signature text, and
                // appended after the database's parameter symbol in the where text.
                string args1 = GetParameterField(item);
                stringBuilder.Append($"string[] {args1}");
                stringBuilder.Append(",");
                where += GetLocalSqlField(item);
                where += "=";
                where += GetLocalSymbol(item);
                where += args1;
                where += Environment.NewLine;
                fieldInfos.Add(item);
            }
            needFieldInfos = fieldInfos;
            // Trim, then TrimEnd(',') removes the trailing separator, then Trim again. If every
            // field was skipped, the result is an empty string and needFieldInfos is an empty
            // list.
            string str = stringBuilder.ToString().Trim().TrimEnd(',').Trim();
            OpenSoftSets.ClearStringBuilder();
            return str;
        }

        /// <summary>
        /// 得到数据库对应的DbParameter字符串
        /// </summary>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = "得到数据库对应的DbParameter字符串")]
        public string GetDbParameter()
        {
            return _dbInfo.SqlParameter;
        }

        /// <summary>
        /// 获取去除自增（标识）的字段列表
        /// </summary>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = "获取去除自增（标识）的字段列表")]
        public List<FieldInfo> GetFieldsIgnoreIdentification()
        {
            // A new list is returned, so callers may add or remove entries without changing
            // LisFields, but the FieldInfo objects themselves are shared.
            bool IsHasIden = IsHasIdentification();
            List<FieldInfo> fieldInfos = new List<FieldInfo>();
            foreach (FieldInfo item in LisFields)
            {
                if (IsHasIden && item.IsIdentification) continue;

                fieldInfos.Add(item);
            }
            return fieldInfos;
        }

        /// <summary>
        /// 获取主键的字段
        /// </summary>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = "获取主键的字段")]
        public FieldInfo GetIdentificationField()
        {
            // The test is IsIdentification, not a primary-key flag. The first such field in
            // LisFields order is returned, and null when there is none.
            foreach (var item in LisFields)
            {
                if (item.IsIdentification)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 是否含有标识
        /// </summary>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = "是否含有标识")]
        public bool IsHasIdentification()
        {
            // The result is worked out on the first call and cached for the model's lifetime.
            // Replacing LisFields or changing a field's IsIdentification afterwards is not seen by
            // later calls or by the helpers that use it.
            if (!_IsHasIdentification.HasValue)
            {
                _IsHasIdentification = LisFields.FirstOrDefault(a => a.IsIdentification) != null;
            }
            return _IsHasIdentification.Value;
        }

        /// <summary>
        /// 初始化参数，默认保存最后的配置为全局参数，便于全局恢复
        /// </summary>
        /// <param name="title"></param>
        /// <param name="identification"></param>
        /// <param name="paramBases"></param>
        [Complation(CompletionFieldTypes.METHOD, Description = "初始化参数，默认保存最后的配置为全局参数，便于全局恢复", MethodParam = "string title,string identification, params ParamBase[] paramBases")]
        public void InitParamByGlobal(string title, string identification, params ParamBase[] paramBases)
        {
            // The only difference from InitParamByProject is IsProject false, which ShowDialog
            // passes on to the Param dialog.
            ShowDialog(title, identification, false, paramBases);
        }

        /// <summary>
        ///  初始化参数，默认保存最后的配置为项目参数，便于全局恢复
        /// </summary>
        /// <param name="title"></param>
        /// <param name="identification"></param>
        /// <param name="paramBases"></param>

        [Complation(CompletionFieldTypes.METHOD, Description = "  初始化参数，默认保存最后的配置为项目参数，便于全局恢复", MethodParam = "string title,string identification, params ParamBase[] paramBases")]
        public void InitParamByProject(string title, string identification, params ParamBase[] paramBases)
        {
            // IsProject true makes the dialog save and restore these values as project parameters
            // rather than global ones.
            ShowDialog(title, identification, true, paramBases);
        }

        /// <summary>
        /// 得到Map键值对对象
        /// </summary>
        /// <param name="mapPath"></param>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = "得到Map键值对对象")]
        public Map GetMap(string mapPath)
        {
            // Resolves mapPath against _templateInfo, so _templateInfo must be set. Otherwise
            // GetRealMapPath throws ArgumentNullException.
            return _GetMap(mapPath, _templateInfo);
        }

        /// <summary>
        /// 显示参数修改框
        /// </summary>
        /// <param name="title"></param>
        /// <param name="identification"></param>
        /// <param name="IsProject"></param>
        /// <param name="paramBases"></param>
        private void ShowDialog(string title, string identification, bool IsProject, params ParamBase[] paramBases)
        {
            // The position resets on every call; the match below scans every saved parameter
            // list.
            _CurrentParamsPos = 0;
            bool IsFind = false;
            foreach (List<ParamBase> savesParamBases in _LisSaveParams)
            {
                // A saved list matches only when it has the same count and each parameter IsSame
                // as the saved one at the same position. For example, three new parameters never
                // match a saved list of two.
                if (paramBases.Length == savesParamBases.Count)
                {
                    bool IsSame = true;
                    for (int i = 0; i < paramBases.Length; i++)
                    {
                        if (!paramBases[i].IsSame(savesParamBases[i]))
                        {
                            IsSame = false;
                            break;
                        }
                    }
                    if (IsSame)
                    {
                        IsFind = true;
                        break;
                    }
                }
            }
            // With no match, the dialog is always shown. With a match, it is shown only if one of
            // the passed-in parameters (not the saved ones) has IsNeedDialog set.
            bool IsNeedShowDialog = false;
            if (IsFind)
            {
                foreach (ParamBase savedParamBases in paramBases)
                {
                    if (savedParamBases.IsNeedDialog)
                    {
                        IsNeedShowDialog = true;
                        break;
                    }
                }
            }
            else
            {
                IsNeedShowDialog = true;
            }
            // The dialog restores the stored values, shows the parameters and stores what the
            // user confirms.
            if (IsNeedShowDialog)
            {
                // This flag is only ever set to true in this class and is never cleared here.
                _isNeedDialog = true;
                // 按模板给出的标识保存和恢复参数
                Identification = identification;
                new Param(title, this, paramBases).ShowDialog(identification, IsProject);
            }
        }

        /// <summary>
        /// 配置映射字段
        /// </summary>
        /// <param name="mapPath"></param>
        [Complation(CompletionFieldTypes.METHOD, Description = " 数据库字段使用映射Map，每个模板，只能使用1个映射Map", MethodParam = "string mapPath")]
        public void UseFieldMap(string mapPath)
        {
            // The map is loaded before any field is touched, so a missing or bad map file throws
            // with every field unchanged.
            Map map = _GetMap(mapPath, _templateInfo);
            ProcessMap(fieldinfo =>
            {
                // Every field gets the map, which MapValue reads.
                fieldinfo._map = map;
                foreach (Actions.MapInfo item in map._Maps)
                {
                    // Names are compared through _FieldNameLower and the lowercased OldName, and
                    // the first matching entry wins. A field with no entry keeps its name and
                    // flags but still receives the map.
                    if (fieldinfo._FieldNameLower == item.OldName.ToLower())
                    {
                        fieldinfo._FieldName = item.NewName;
                        // Example: an entry with IsPrimary true, IsIdentification false and
                        // NotNull true gives an identity property of true and a nullable property
                        // of false.
                        fieldinfo._IsIdentificationProperty = item.IsPrimary | item.IsIdentification;
                        fieldinfo._IsNullableProperty = !item.NotNull;
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Map预处理
        /// </summary>
        /// <param name="callback"></param>
        private void ProcessMap(Action<FieldInfo> callback)
        {
            // Fields are visited in list order, so LisFields must not be null here.
            foreach (var item in LisFields)
            {
                callback(item);
            }
        }

        /// <summary>
        /// 是否含有数据表数据
        /// </summary>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = " 是否含有数据表数据")]
        public bool IsHasDbData()
        {
            // A null list and an empty list both count as no table data.
            return LisFields != null && LisFields.Count > 0;
        }

        /// <summary>
        /// 获取字段的参数名称
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetParameterField(FieldInfo item)
        {
            // Parameter names are the column names unchanged. GetLocalSymbol and GetInParameter
            // both build their text from this value.
            return item.ColName;
        }
        #endregion
        #region 生成器相关工具

        /// <summary>
        /// Razor引擎服务
        /// </summary>
        private static Func<string, GenerateModel, string> _RenderFun = null;

        /// <summary>
        /// Razor引擎服务
        /// </summary>
        public static Func<string, GenerateModel, string> RenderFun
        {
            get
            {
                // Null until the host assigns a renderer. Because it is static, one assignment
                // serves every model.
                return _RenderFun;
            }
            set
            {
                _RenderFun = value;
            }
        }

        /// <summary>
        /// 生成器
        /// this参数，你可以写成其他名字，或者是首字母小写，便于模板书写
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string Render(string path)
        {
            // The whole file is read before rendering. A missing path throws here, and a relative
            // path resolves against the process's current directory.
            string code = GetCshtmlContent(path);
            // Returns null without rendering when RenderFun has not been assigned.
            return RenderFun?.Invoke(code, this);
        }

        /// <summary>
        /// 获取模板路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string GetCshtmlContent(string path)
        {
            // StreamReader(path) reads as UTF-8 unless a byte order mark says otherwise.
            StreamReader streamReader = new StreamReader(path);
            string str = streamReader.ReadToEnd();
            streamReader.Close();
            return str;
        }

        /// <summary>
        /// 生成器
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string Render(string path, out Config config)
        {
            try
            {
                // The caller gets the config object itself, so what the template sets on it
                // during rendering is in it.
                config = Config;
                return Render(path);
            }
            finally
            {
                // Config is replaced even when rendering throws, so a value set by one render does
                // not leak into the next.
                Config = new Config();
            }
        }
        #endregion

        #region 动态模型相关
        /// <summary>
        /// 克隆目标项目
        /// </summary>
        /// <returns></returns>
        public GenerateModel _Clone()
        {
            // The copy is a JSON round trip; the members kept out of JSON are carried over by
            // reference.
            GenerateModel model = this.Clone();
            model._dbInfo = _dbInfo;
            model._conninfo = _conninfo;
            model._templateInfo = _templateInfo;
            return model;
        }
        #endregion
        #region 缓存控制
        /// <summary>
        /// Parameter lists are cached by identification. Because the dictionary is static, every
        /// model shares the same cache.
        /// </summary>
        public static Dictionary<string, List<ParamBase>> _caches { get; set; } = new Dictionary<string, List<ParamBase>>();
        /// <summary>
        /// 清除完整缓存
        /// </summary>
        public void _ClearAllMap()
        {
            // The maps read so far and the parameter cache are both cleared.
            MapHelper.ClearAllMap();
            // _ClearCahce is static, so this clears the parameter cache for every model, not only
            // this one.
            _ClearCahce();
        }

        /// <summary>
        /// 参数配置的缓存
        /// </summary>
        public static void _ClearCahce()
        {
            // A new dictionary replaces the old one, so anyone still holding the old instance
            // keeps its entries.
            _caches = new Dictionary<string, List<ParamBase>>();
        }

        /// <summary>
        /// 添加或更新缓存
        /// </summary>
        /// <param name="identification"></param>
        /// <param name="lisParamBases"></param>
        internal static void _AddCache(string identification, List<ParamBase> lisParamBases)
        {
            // The indexer adds a new key or overwrites an existing one without error. A null
            // identification throws ArgumentNullException.
            _caches[identification] = lisParamBases;
        }
        #endregion
        #region 存储Map
        internal static Map _GetMap(string mapPath, TemplateInfo templateInfo)
        {
            var realMapPath = GetRealMapPath(mapPath, templateInfo);
            // The resolved path must name an existing file; the file is then loaded and passed
            // through Map.Parse.
            if (!File.Exists(realMapPath))
            {
                throw new ExceptionForTool("映射模型文件【" + realMapPath + "】不存在！！");
            }
            return Map.Parse(SaveHelpr.Load<Map>(realMapPath));
        }

        /// <summary>
        /// 获取实际的Map文件路径
        /// </summary>
        /// <param name="mapPath"></param>
        /// <param name="templateInfo"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        private static string GetRealMapPath(string mapPath, TemplateInfo templateInfo)
        {
            // The check runs before mapPath is looked at, so a missing template fails even for a
            // rooted map path.
            if (templateInfo is null) throw new ArgumentNullException(nameof(templateInfo));
            string realMapPath;
            try
            {
                // A rooted mapPath is used as given. A relative one such as "a.json" becomes
                // TempPath\Maps\a.json. A null mapPath makes Path.Combine throw, which the catch
                // below wraps.
                realMapPath = Path.IsPathRooted(mapPath) ? mapPath : (Path.Combine(templateInfo.TempPath, "Maps", mapPath));
            }
            catch (Exception ex)
            {
                // Any failure while building the path is rethrown as ExceptionForTool, with the
                // original exception's full text included.
                throw new ExceptionForTool($@"尝试加载Map:【{mapPath}】时错误。\n
                    请截图您使用的命令完整命令语句并联系作者解决问题，谢谢。
                    {ex.ToString()}
                    ");
            }

            return realMapPath;
        }
        #endregion
    }
}
