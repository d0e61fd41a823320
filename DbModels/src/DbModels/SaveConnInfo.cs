/*
 * Keeps the saved connections and the window layouts as rows of a local database reached through
 * UtilHelp.DbContext. Init loads every AdapterInfo row into ObsCons and gives each adapter a new
 * DbInfoBase reader, collected in DbInfoBases. DoSer writes the adapters behind those readers back
 * to the database. SaveToFile and ImportByFile move the selected adapters and their dictionary
 * entries to and from a JSON file, rewriting ConnsUid so that entries follow their adapter to its
 * new row Id. Layouts for all process names share one _WindowLayout_ row and are restored only
 * when their version matches Ver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;

namespace DbModels
{
    using LYPUtils.Common;
    using LYPUtils;
    using System.Collections.ObjectModel;
    using SaveData;
    using SaveData.Model;
    using System.Reflection;
    using DbModels.Util;
    using Newtonsoft.Json;

    public class SaveConnInfo : BindBase
    {
        private ObservableCollection<AdapterInfo> obsCons;

        public ObservableCollection<AdapterInfo> ObsCons
        {
            get { return obsCons; }
            set
            {
                obsCons = value;
            }
        }

        public static string SoftName = SaveData.Helpers.InitDb.SoftName;
        HashSet<SaveDockMangerInfo> _SaveDockManager;

        public HashSet<SaveDockMangerInfo> SaveDockManager
        {
            get { return _SaveDockManager; }
            set { _SaveDockManager = value; }
        }

        /// <summary>
        /// Order matters: ObsCons must exist before InitByDb fills it, and DbInfoBases is created
        /// only afterwards, so a second call replaces both collections and all readers.
        /// </summary>
        public void Init()
        {
            ObsCons = new ObservableCollection<AdapterInfo>();
            InitByDb();
            DbInfoBases = new ObservableCollection<DbInfoBase>();
            foreach (var adapter in ObsCons)
            {
                AddDbInfoBase(adapter);
            }
        }

        /// <summary>
        /// 给保存的连接它的数据库读取类，加入DbInfoBases
        /// </summary>
        void AddDbInfoBase(AdapterInfo adapter)
        {
            // Any reader the adapter already had is replaced by a new one from the factory; the
            // null-conditional add lets this run before Init has created DbInfoBases.
            adapter.DbInfoBase = DbInfoResolveFactory.GetDbInfo(adapter.Connectoin);
            adapter.DbInfoBase.AdapterInfoMation = adapter;
            DbInfoBases?.Add(adapter.DbInfoBase);
        }

        /// <summary>
        /// 保存的连接的数据库读取类，每个连接一个
        /// </summary>
        public ObservableCollection<DbInfoBase> DbInfoBases { get; private set; }

        /// <summary>
        /// 保存连接：新加的连接写入本地数据库并加入ObsCons，已有的更新
        /// </summary>
        public void DoSer()
        {
            // Every adapter is written back on each call, with at least one SaveChanges per
            // adapter, whether it changed or not.
            foreach (var adapter in DbInfoBases.Select(x => x.AdapterInfoMation))
            {
                AddOrUpdateConnDb(adapter);
                if (!ObsCons.Contains(adapter))
                    ObsCons.Add(adapter);
            }
        }

        /// <summary>
        /// 生成用的表：各连接中勾选或选中的表和视图
        /// </summary>
        public List<TableInfo> GetSelectTableInfors()
        {
            // Tables is rebuilt for each adapter on every call; IsChecked or IsSelected alone is
            // enough for a table to be included.
            return ObsCons.SelectMany(a => a.Tables).Where(t => t.IsChecked || t.IsSelected).ToList();
        }

        /// <summary>
        /// Prepends a fixed prefix to the name and adds no directory part.
        /// </summary>
        public static string GetSavePath(string filename)
        {
            return "_DBACfyj_" + filename;
        }


        /// <summary>
        /// 备份
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool Backup(string path)
        {
            // The backup is the same file SaveToFile writes: every connection with its dictionaries.
            foreach (var adapter in ObsCons)
                adapter.IsOutPut = true;
            // IsOutPut stays true on every adapter afterwards, so a later export also includes all
            // of them; write errors reach the caller, so true follows only a completed write.
            SaveToFile(path);
            return true;
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="file"></param>
        /// <param name="isSaveConnectoion">是否保存连接</param>
        public void SaveToFile(string file, bool isSaveConnectoion = true)
        {
            // Only the connections picked for export are written; copied to a list so later
            // changes to the collection do not affect the export.
            var lisAdapter = ObsCons.Where(x => x.IsOutPut).ToList();

            OutConnectionInfos outConnectionInfos = new OutConnectionInfos();
            foreach (var item in lisAdapter)
            {
                outConnectionInfos.LisAdpaters.Add(item);
            }
            // Without connections only the dictionaries are written.
            if (!isSaveConnectoion) outConnectionInfos.LisAdpaters.Clear();
            // This loop still walks lisAdapter, not the cleared list, so the selected adapters'
            // dictionaries are exported even without connections; an unsaved adapter (Id 0)
            // matches entries whose ConnsUid is "0".
            foreach (var adapter in lisAdapter)
            {
                // One query per adapter; the dictionaries are matched by ConnsUid equal to the
                // adapter Id.
                var dics = UtilHelp.DbContext.DicsModels.Where(x => x.ConnsUid == adapter.Id.ToString()).ToList();
                outConnectionInfos.LisDicModels.AddRange(dics);
            }

            // Any existing file is overwritten; JsonIgnore members such as the reader and the
            // loaded databases are left out, and reading the connections back needs
            // JsonConnectoinBaseConverter.
            File.WriteAllText(file, JsonConvert.SerializeObject(outConnectionInfos));
        }

        /// <summary>
        /// 导入
        /// </summary>
        public void Import()
        {
            // Configure open file dialog box 
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Connect File|*.txt;*.json"; // Filter files by extension 

            // Show open file dialog box 
            bool? result = dlg.ShowDialog();

            // Process open file dialog box results 
            if (result == true)
            {
                // Open document 
                string filename = dlg.FileName;
                // A cancelled dialog never reaches this point, and a blank file name is ignored as
                // well.
                if (!string.IsNullOrWhiteSpace(filename))
                {
                    ImportByFile(filename);
                }
            }
        }

        public void ImportByFile(string file)
        {
            // The converter lets each connection come back as its concrete ConnectoinBase class; a
            // missing file or invalid JSON throws before anything is changed.
            var outConnectionInfos = JsonConvert.DeserializeObject<OutConnectionInfos>(File.ReadAllText(file), new JsonConnectoinBaseConverter());

            // A connection already saved (same guid) keeps its row; a new one gets a row. Its
            // dictionary entries follow it to its row Id.
            foreach (var adapter in outConnectionInfos.LisAdpaters)
            {
                // The Id from the file is kept because the file's dictionary entries point at it,
                // and adapter.Id is overwritten next.
                var fileId = adapter.Id.ToString();
                var saved = ObsCons.FirstOrDefault(x => x.Connectoin.guid == adapter.Connectoin.guid);
                // Example: a file adapter with Id 7 and no saved match is set to 0, so
                // AddOrUpdateConnDb inserts a row and assigns, say, 12; entries with ConnsUid "7"
                // then become "12".
                adapter.Id = saved == null ? 0 : saved.Id;
                AddOrUpdateConnDb(adapter);
                foreach (var dic in outConnectionInfos.LisDicModels.Where(x => x.ConnsUid == fileId))
                    dic.ConnsUid = adapter.Id.ToString();
                // A matched connection is not added again: the AdapterInfo already in ObsCons
                // stays as it was, while its database row takes the imported values.
                if (saved == null)
                {
                    ObsCons.Add(adapter);
                    AddDbInfoBase(adapter);
                }
            }
            // Runs after the loop, so every adapter has its final Id and every entry its rewritten
            // ConnsUid.
            AddDicsToDb(outConnectionInfos);

        }

        /// <summary>
        /// 添加字典字典到数据库
        /// </summary>
        /// <param name="outConnectionInfos"></param>
        private void AddDicsToDb(OutConnectionInfos outConnectionInfos)
        {
            foreach (var adapter in outConnectionInfos.LisAdpaters)
            {
                AddDicsToDb(outConnectionInfos, adapter);
            }
        }

        private void AddDicsToDb(OutConnectionInfos outConnectionInfos, AdapterInfo con)
        {
            // Only dictionary entries whose ConnsUid matches this adapter are taken; the rest
            // are ignored.
            foreach (var dic in outConnectionInfos.LisDicModels.Where(x => x.ConnsUid == con.Id.ToString()))
            {
                // An entry is identified by ConnsUid plus SaveName, not by its own Id.
                var oldDic = UtilHelp.DbContext.DicsModels.FirstOrDefault(x => x.ConnsUid == dic.ConnsUid && x.SaveName == dic.SaveName);
                if (oldDic == null)
                {
                    UtilHelp.DbContext.DicsModels.Add(dic);
                }
                else
                {
                    // Properties are copied onto the stored entry by name; null values are
                    // skipped, so fields absent from the file keep their stored values, and Id
                    // copies unchanged because it was set first.
                    dic.Id = oldDic.Id;
                    foreach (var itm in dic.GetType().GetProperties())
                    {
                        var value = itm.GetValue(dic);
                        if (value != null)
                            oldDic.SetValue(itm.Name, value);
                    }
                }
                // Saved once per entry, so entries written before a failure stay in the database.
                UtilHelp.DbContext.SaveChanges();
            }
        }


        /// <summary>
        /// 从数据库获取连接
        /// </summary>
        private void InitByDb()
        {
            // All connection rows are read into memory once and then split by BaseData:
            // AdapterInfo rows become adapters, and the _WindowLayout_ row holds the layouts.
            var allcons = UtilHelp.DbContext.ConnModels.ToList();
            var tblCons = allcons.Where(x => x.BaseData == typeof(AdapterInfo).Name);
            var obsCons = tblCons.Select(x => x.GetValue<AdapterInfo>()).ToList();
            this.ObsCons.AddRange(obsCons);


            var tblWinLayout = allcons.FirstOrDefault(x => x.BaseData == "_WindowLayout_");
            // With no layout row SaveDockManager stays null; RestoreDockManager then returns null,
            // and SaveDockManagerToDb creates the set.
            if (tblWinLayout == null)
            {
                this.NotifyPorpertyChanged("ObsCons");
                return;
            }

            this.SaveDockManager = tblWinLayout.GetValue<HashSet<SaveDockMangerInfo>>();
        }

        /// <summary>
        /// Works on the database only; callers put the adapter into ObsCons themselves, as DoSer
        /// and ImportByFile do.
        /// </summary>
        public static void AddOrUpdateConnDb(AdapterInfo adapterInfo)
        {
            // An Id with no matching row, including 0 for an adapter never saved, leads to an
            // insert; SingleOrDefault throws if more than one row has the Id.
            var con = UtilHelp.DbContext.ConnModels.SingleOrDefault(x => x.Id == adapterInfo.Id);
            if (con == null)
            {
                // BaseData records the runtime type name, and InitByDb reloads only rows whose
                // name is AdapterInfo.
                con = new ConnsModel()
                {
                    BaseData = adapterInfo.GetType().Name,
                    AddTime = DateTime.Now,
                };

                UtilHelp.DbContext.ConnModels.Add(con);
                // Saving gives the new row its Id, which the adapter keeps as its own.
                UtilHelp.DbContext.SaveChanges();
                adapterInfo.Id = con.Id;
            }

            // Runs after the Id is assigned, so the adapter written into the row already carries
            // its row Id.
            con.SetValue(adapterInfo);

            UtilHelp.DbContext.SaveChanges();
        }

        public static void DeleteConn(AdapterInfo adapterInfo)
        {
            // An unsaved adapter (Id 0) has no row, so only pending changes are saved; ObsCons and
            // DbInfoBases are not touched here.
            if (adapterInfo.Id != 0)
            {
                var cfg = UtilHelp.DbContext.ConnModels.FirstOrDefault(x => x.Id == adapterInfo.Id);
                UtilHelp.DbContext.ConnModels.Remove(cfg);
                // The connection's dictionary entries go with it.
                UtilHelp.DbContext.DicsModels.RemoveAll(x => x.ConnsUid == adapterInfo.Id.ToString());
            }
            UtilHelp.DbContext.SaveChanges();
        }


        #region 窗口布局
        /// <summary>
        /// 保存布局到数据库
        /// </summary>
        public void SaveDockManagerToDb(string layout = null)
        {
            // Created on the first save when InitByDb found no layout row.
            if (SaveDockManager == null)
            {
                SaveDockManager = new HashSet<SaveDockMangerInfo>();
            }

            // At most one entry per process name is kept; entries of other process names stay in
            // the set and are saved with it.
            var saveDockMangerInfo = SaveDockManager.SingleOrDefault(x => x.ProcessName == Commons.ProcessName);
            if (saveDockMangerInfo == null)
            {
                saveDockMangerInfo = new SaveDockMangerInfo(Commons.ProcessName);
                SaveDockManager.Add(saveDockMangerInfo);
            }

            // The version is restamped on every save; a null layout keeps the stored layout, so a
            // call without arguments only updates the version.
            saveDockMangerInfo.Version = Commons.Ver;
            if (layout != null)
                saveDockMangerInfo.Layout = layout;

            // One row holds the whole set; it is inserted on the first save and updated after
            // that.
            var tblWinLayout = UtilHelp.DbContext.ConnModels.FirstOrDefault(x => x.BaseData == "_WindowLayout_");
            if (tblWinLayout == null)
            {
                tblWinLayout = new ConnsModel()
                {
                    BaseData = "_WindowLayout_",
                    AddTime = DateTime.Now,
                };

                UtilHelp.DbContext.ConnModels.Add(tblWinLayout);
            }

            tblWinLayout.SetValue(SaveDockManager);

            UtilHelp.DbContext.SaveChanges();
        }


        /// <summary>
        /// 还原界面布局
        /// </summary>
        public string RestoreDockManager()
        {
            // Null when nothing is saved for this process name.
            var saveDockMangerInfo = SaveDockManager?.SingleOrDefault(x => x.ProcessName == Commons.ProcessName);
            if (saveDockMangerInfo == null)
            {
                return null;
            }

            // A layout saved under a different Ver is not returned.
            if (saveDockMangerInfo.Version != Commons.Ver)
            {
                return null;
            }

            var textString = saveDockMangerInfo.Layout;

            // Logged before the blank check, so empty layouts are logged too.
            LogHelper.WriteLog($"{MethodBase.GetCurrentMethod().ToString()} {textString}");
            if (string.IsNullOrWhiteSpace(textString))
            {
                return null;
            }
            return textString;
        }
        #endregion
    }
}
