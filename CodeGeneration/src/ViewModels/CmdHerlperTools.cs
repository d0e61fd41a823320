/*
 * Packs generation schemes for batch runs, or distributes them to connections. The distributing
 * overload reads the saved scheme list from the XML/Base64 store and adds a copy of each scheme to
 * every adapter that lacks one with the same SaveName. It then writes any missing default map
 * files under the output directory, saves the list back and returns the results for each adapter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DbModels;
using DbModels.MainWinCls;
using DbModels.TemplateInfos;
using LYPUtils;
using Newtonsoft.Json;
using SaveData.Model;

namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// 把生成方案交给批量生成或分发到连接
    /// </summary>
    public static class CmdHerlperTools
    {
        /// <summary>
        /// 载入方案的输出项
        /// </summary>
        public static ActionResult SendParams(ObservableCollection<PlOutFileInfo> plOutFileInfos)
        {
            // The message gives the count and the names joined with a full-width comma; for
            // example, items A and B give 2 followed by "A，B".
            return new ActionResult(plOutFileInfos, $"载入了{plOutFileInfos.Count}个模板：" + string.Join("，", plOutFileInfos.Select(p => p.Name)));
        }

        /// <summary>
        /// 分发：项目方案复制到选择的每个连接（同名的不重复），输出到 outPath 所在的目录，
        /// 数据库的默认映射写到该目录的 Maps 下；返回每个连接的结果
        /// </summary>
        public static List<object> SendParams(IEnumerable<AdapterInfo> adapters, object modelTable, object modelView, object entityModel, object dataTable, object dbName,
            List<FileInfomation> files, List<DicsModel> projectModels, Dictionary<string, Func<byte[]>> typeMaps, string outPath, object parameter)
        {
            // outPath is treated as a file path; only its directory is used for the outputs and
            // for Maps.
            var outDir = Path.GetDirectoryName(outPath);
            // When the store yields null, an empty list is used.
            var saved = LYPSerializerTools.DeXmlSerializerBase64<List<DicsModel>>(LYPGlodalConfig.SaveKey) ?? new List<DicsModel>();
            var results = new List<object>();
            foreach (var adapter in adapters)
            {
                var states = new List<SuccessState>();
                foreach (var scheme in projectModels)
                {
                    // A scheme counts as present when both SaveName and the connection guid match;
                    // it is reported as not sent and is left unchanged.
                    if (saved.Any(m => m.SaveName == scheme.SaveName && m.ConnsUid == adapter.AdapterGUID))
                    {
                        states.Add(new SuccessState(false, $"连接{adapter.IdentifyName}已有方案{scheme.ModelName}；"));
                        continue;
                    }
                    var outFileInfos = scheme.PlOutFileInfos;
                    foreach (var item in outFileInfos)
                    {
                        // OutDir is set on every item before serialising, so the saved JSON points
                        // the outputs at outDir.
                        item.OutDir = outDir;
                    }
                    // Entries added earlier in this loop also count for later checks, so two
                    // schemes with the same SaveName give one saved entry per connection.
                    saved.Add(new DicsModel { SaveName = scheme.SaveName, ConnsUid = adapter.AdapterGUID, Data1 = scheme.Data1, SaveContent = JsonConvert.SerializeObject(outFileInfos), Remark = scheme.Remark });
                    states.Add(new SuccessState(true, $"方案{scheme.ModelName}已分发到{adapter.IdentifyName}；"));
                }
                // Each result is a KeyValuePair of the adapter and its states, stored as object.
                results.Add(new KeyValuePair<AdapterInfo, List<SuccessState>>(adapter, states));
            }
            foreach (var map in typeMaps)
            {
                var file = Path.Combine(outDir, "Maps", map.Key);
                // Existing map files are kept, and the byte factory is called only for files that
                // are missing.
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, map.Value());
                }
            }
            // The list is saved once, after all adapters and map files, so an exception before
            // this point leaves the stored schemes unchanged.
            LYPXMLHandler.SaveEntitySerializableByXmlBase64(saved, LYPGlodalConfig.SaveKey);
            return results;
        }
    }
}
