/*
 * Defines a key-to-value mapping table loaded from JSON, such as a type or column name map, with
 * lookups by key and a conversion into field mapping records. Only MapItems and Description are
 * serialized; Items, Names and the field mappings are worked out at run time from MapItems. Each
 * MapItem carries the pair plus column flags, and ColName and PropName are null-safe views over
 * Key and Value for editing.
 */
using LYPUtils.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DbModels
{
    /// <summary>
    /// <para>映射对象</para>
    /// </summary>
    /// <example>
    /// 
    /// <para>编写单个映射文件，进行映射操作的例子 》a.map</para>
    /// <code>
    /// {
    ///  "MapItems": [
    ///    {"Key": "int", "Value": "int"}
    ///  ],
    ///  "Description": "基础的类型映射"
    ///}
    /// </code>
    /// 
    /// </example>
    [Serializable]
    public class Map
    {
        /// <summary>
        /// Starts empty, so a new map, or one read from JSON without MapItems, can be searched at
        /// once.
        /// </summary>
        ObservableCollection<MapItem> _MapItems = new ObservableCollection<MapItem>();
        private string _Description;

        /// <summary>
        /// 映射列表定义
        /// </summary>
        public ObservableCollection<MapItem> MapItems
        {
            get
            {
                return _MapItems;
            }

            set
            {
                _MapItems = value;
            }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get
            {
                return _Description;
            }

            set
            {
                _Description = value;
            }
        }
        /// <summary>
        /// 映射列表，映射编辑窗口编辑的行
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<MapItem> Items
        {
            // Returns the same collection object as MapItems, so edits made through Items change
            // what is saved.
            get { return MapItems; }
        }

        /// <summary>
        /// 字段映射，由 Parse 从 MapItems 得到
        /// </summary>
        [JsonIgnore]
        public List<Actions.MapInfo> _Maps { get; private set; } = new List<Actions.MapInfo>();

        /// <summary>
        /// 由映射列表生成字段映射：键为数据库中的名称，值为映射后的名称
        /// </summary>
        public static Map Parse(Map map)
        {
            // Rebuilds _Maps on each call, replacing the previous list, and drops items whose Key
            // is null or empty; the map passed in is changed and returned. For example, items {id,
            // Id} and {"", X} give one MapInfo with OldName id and NewName Id.
            map._Maps = map.MapItems.Where(m => !string.IsNullOrEmpty(m.Key)).Select(m => new Actions.MapInfo
            {
                OldName = m.Key,
                NewName = m.Value,
                IsPrimary = m.IsPrimary,
                IsIdentification = m.IsIdentification,
                NotNull = m.NotNull
            }).ToList();
            return map;
        }

        /// <summary>
        /// 返回所有键名
        /// </summary>
        [JsonIgnore]
        public string[] Names
        {
            get
            {
                // Skips only null keys; an empty key is kept here, unlike in Parse.
                var ret = from m in this.MapItems
                          where m.Key != null
                          select m.Key;
                return ret.ToArray();
            }
        }
        /// <summary>
        /// 根据键名返回值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="notFoundReturnName"></param>
        /// <returns></returns>
        public string this[string name, bool notFoundReturnName = false]
        {
            get
            {
                // Linear search where the first item with an equal key wins, so later duplicates
                // are never reached. With only {int, int} present, map["long"] gives null and
                // map["long", true] gives "long".
                foreach (var item in this.MapItems)
                {
                    if (item.Key == name)
                    {
                        return item.Value;
                    }
                }
                if (notFoundReturnName)
                {
                    return name;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 根据名称从Map映射表中查找对应的值，如果找不到则返回默认值
        /// </summary>
        /// <param name="name">查找的键</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>返回找到的值或者默认值</returns>
        public string this[string name, string defaultValue]
        {
            get
            {
                // Same search as the other indexer, but a miss returns the given default:
                // map["long", "string"] gives "string" when no key is long.
                foreach (var item in this.MapItems)
                {
                    if (item.Key == name)
                    {
                        return item.Value;
                    }
                }
                return defaultValue;
            }
        }
    }

    /// <summary>
    /// 代表从一种类型映射为另一种类型的键值对
    /// </summary>
    [Serializable]
    public class MapItem
    {
        string _Key;
        string _Value;

        /// <summary>
        /// 需要映射的类型
        /// </summary>
        public string Key
        {
            get
            {
                return _Key;
            }

            set
            {
                _Key = value;
            }
        }

        /// <summary>
        /// 映射成功的类型
        /// </summary>
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        /// <summary>
        /// 字段名：数据库中的列名，即键
        /// </summary>
        [JsonIgnore]
        public string ColName
        {
            // Reads null as an empty string and writes straight through to Key, so ColName and Key
            // never disagree; Key is what gets serialized.
            get { return Key ?? string.Empty; }
            set { Key = value; }
        }

        /// <summary>
        /// 属性名：映射后的名称，即值
        /// </summary>
        [JsonIgnore]
        public string PropName
        {
            get { return Value ?? string.Empty; }
            set { Value = value; }
        }

        /// <summary>
        /// 模型类型
        /// </summary>
        public string TypeName { get; set; } = string.Empty;

        /// <summary>
        /// 注释
        /// </summary>
        public string Extra { get; set; } = string.Empty;

        /// <summary>
        /// 主键
        /// </summary>
        public bool IsPrimary { get; set; }

        /// <summary>
        /// 标识（自增）
        /// </summary>
        public bool IsIdentification { get; set; }

        /// <summary>
        /// 不允许为空
        /// </summary>
        public bool NotNull { get; set; }
    }
}
