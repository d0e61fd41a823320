/*
 * Collects the output settings for a generation run and turns the checked template files of a
 * PlGeneratorCodeWinViewModel into PlOutFileInfo entries. ViewModel must be set before
 * InitFileInfos or InitCheck runs. InitCheck clears EnableCustomTables, so entries built after it
 * take ViewModel.Adapter rather than a table list. Each entry gets a FileIndex counted from 1, a
 * table source, and an output folder. That folder is OutDir itself, or mirrors the template tree
 * beneath it when IsTiXi is set.
 */
using CodeGeneration.Servers;
using DbModels;
using DbModels.MainWinCls;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using static dotNetDbHelper.DapperbExtend;
using static DbModels.ApplicationFunctionSetting.FunctionSetting;

namespace CodeGeneration.ViewModels
{
    public partial class SavePlOutData : BindableBase
    {
        private PlGeneratorCodeWinViewModel viewModel;
        private string _OutDir;
        private bool _IsTiXi;
        private ObservableCollection<PlOutFileInfo> obsOutFileInfos;

        /// <summary>
        /// Excluded from JSON, so only the output settings are serialized.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        internal PlGeneratorCodeWinViewModel ViewModel
        {
            get
            {
                return viewModel;
            }

            set
            {
                viewModel = value;
            }
        }

        public string OutDir
        {
            get
            {
                return _OutDir;
            }

            set
            {
                _OutDir = value;
            }
        }

        public bool IsTiXi
        {
            get
            {
                return _IsTiXi;
            }

            set
            {
                _IsTiXi = value;
            }
        }

        public ObservableCollection<PlOutFileInfo> ObsOutFileInfos
        {
            get
            {
                return obsOutFileInfos;
            }

            set
            {
                obsOutFileInfos = value;
            }
        }

        internal void InitFileInfos()
        {
            // Only null is rejected. The message is shown and ObsOutFileInfos keeps its previous
            // value; an empty string passes.
            if (this.OutDir == null)
            {
                System.Windows.MessageBox.Show("输出目录未设置！");
                return;
            }
            // Leaves from every child tree are kept when their template is in ObsFileInfos and
            // checked.
            var infos = ViewModel.ObsFileChildInfos.SelectMany(f => f.GetLeaf().Where(l => ViewModel.ObsFileInfos.Contains(l.ModelRefence)
                                                                                    && l.ModelRefence.IsChecked))
                                                                                    .ToList();
            obsOutFileInfos = new ObservableCollection<PlOutFileInfo>();
            int i = 1;
            foreach (var f in infos)
            {
                PlOutFileInfo plOutFile = new PlOutFileInfo(this,f.IsCustomAdapterInfo)
                {
                    FileIndex = i,
                };
                plOutFile.FileInfomation = f.ModelRefence;

                if (f.IsCustomAdapterInfo)
                {
                    // A custom-adapter leaf uses its own tables only when it has some and custom
                    // tables are enabled. Otherwise it falls back to the view model's Adapter, not
                    // its own.
                    if (f.AdapterInfo.Tables != null && viewModel.EnableCustomTables)
                        plOutFile.TablesList = f.AdapterInfo.Tables.ToList();
                    else plOutFile.Adapter = ViewModel.Adapter;
                }
                else
                {
                    if (ViewModel.AdapterInfo.Tables != null && viewModel.EnableCustomTables)
                        plOutFile.TablesList = ViewModel.AdapterInfo.Tables.ToList();
                    else plOutFile.Adapter = ViewModel.Adapter;
                }

                if (IsTiXi)
                {
                    // With IsTiXi the template's folder path below the root is added. For example,
                    // OutDir D:\out with parent path Models gives D:\out\Models through
                    // CombinePath.
                    string fileOrgin = f.GetParentPathWithoutRoot();

                    plOutFile.OutDir = FileInfoHelper.CombinePath(OutDir, fileOrgin);
                }
                else plOutFile.OutDir = OutDir;

                plOutFile.Name = f.Header;
                obsOutFileInfos.Add(plOutFile);
                i++;
            }
        }

        internal void InitCheck()
        {
            ViewModel.EnableCustomTables = false;
            // Example: a selected DbVersion of 12 against a server version of 11 adds a note to sb
            // and requires the connection test to pass, or an exception is thrown. A selected
            // version below the server's skips both.
            int ver = SqlMapperExtensions.GetSQLVersion(ViewModel.Db.GetConnection());
            if (ViewModel.AdapterInfo.DbVersion >= ver)
            {
                sb.AppendLine($"选择的数据库版本为：{ViewModel.AdapterInfo.DbVersion}" + "\t\t" +
                              $"服务器版本为：{ver}" + "\t服务器版本过低？");

                if (!ViewModel.Db.TestConnectoin())
                    throw new Exception("数据库连接失败！");
            }

            ViewModel.TryAutoSetDbAligement(ViewModel.Db);    //尝试设置字符集
        }

        public SavePlOutData()
        {
        }

        /// <summary>
        /// 检查连接时的提示
        /// </summary>
        readonly System.Text.StringBuilder sb = new System.Text.StringBuilder();

    }
}
