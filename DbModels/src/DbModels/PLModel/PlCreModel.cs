/*
 * Describes a saved generation scheme: its output items, connection and description. Save appends
 * the scheme, as a DicsModel, to a Base64 XML list stored under either the project key or the
 * global key.
 */
using System.Collections.Generic;
using System.Linq;
using DbModels.MainWinCls;
using LYPUtils;
using Newtonsoft.Json;
using SaveData.Model;

namespace DbModels.PLModel
{
    /// <summary>
    /// 要保存的生成方案
    /// </summary>
    public class PlCreModel
    {
        /// <summary>
        /// 方案名称
        /// </summary>
        public string PrecreName { get; set; }

        /// <summary>
        /// 输出的模板文件
        /// </summary>
        public string OutFilePath { get; set; }

        /// <summary>
        /// 模板所在的顶层目录
        /// </summary>
        public string OutFileType { get; set; }

        /// <summary>
        /// 输出C#文件
        /// </summary>
        public bool IsOutputCs { get; set; }

        /// <summary>
        /// 模板使用自己的连接
        /// </summary>
        public bool IsPl { get; set; }

        /// <summary>
        /// 保存为项目方案，否则为全局方案
        /// </summary>
        public bool TabConfigName { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 连接
        /// </summary>
        public AdapterInfo Adapter { get; set; }

        /// <summary>
        /// 同时保存的另一个方案
        /// </summary>
        public PlCreModel ReferenceSetName { get; set; }

        /// <summary>
        /// 方案的输出项：模板、表和输出目录
        /// </summary>
        public List<PlOutFileInfo> OutFileInfos { get; set; } = new List<PlOutFileInfo>();

        /// <summary>
        /// 方案的保存名：项目方案或全局方案
        /// </summary>
        public string SaveKey
        {
            // When TabConfigName is true the scheme goes to the project list; otherwise it goes to
            // the global list.
            get { return TabConfigName ? LYPGlodalConfig.SaveKey : LYPGlodalConfig.GlobalSaveKey; }
        }

        /// <summary>
        /// 方案的保存项：名称、连接、选中的表、输出项和描述
        /// </summary>
        public DicsModel ToDicsModel()
        {
            // Data1 joins the distinct table codes of every output item. For example, items with
            // tables A,B and B,C give "A,B,C". SaveContent holds the output items as JSON, and
            // ConnsUid is null when there is no adapter.
            return new DicsModel
            {
                SaveName = PrecreName,
                ConnsUid = Adapter?.AdapterGUID,
                Data1 = string.Join(",", OutFileInfos.SelectMany(f => f.GetTables()).Select(t => t.TableGenCode).Distinct()),
                SaveContent = JsonConvert.SerializeObject(OutFileInfos),
                Remark = Description
            };
        }

        /// <summary>
        /// 把方案加到所属的方案列表并保存
        /// </summary>
        public void Save()
        {
            // If nothing is stored under the key yet, the scheme starts a new empty list.
            var list = LYPSerializerTools.DeXmlSerializerBase64<List<DicsModel>>(SaveKey) ?? new List<DicsModel>();
            // The list is not checked for an existing entry with the same SaveName, so saving
            // twice stores two entries.
            list.Add(ToDicsModel());
            // Writes the whole list back under the same key, replacing what was read.
            LYPXMLHandler.SaveEntitySerializableByXmlBase64(list, SaveKey);
        }
    }
}
