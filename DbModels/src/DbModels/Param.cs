/*
 * Holds one titled group of parameters for a dialog, restores their saved values before the dialog
 * shows, and stores the values back when the dialog returns true. Values live as JSON strings in
 * three places, each keyed by Title where a key is used: the project's Params string, a project
 * file entry keyed by the generator's Identification, and the Documentation.Params dictionary of a
 * generator or of LocalConfig. Restoring deserializes the stored list into ParamClone through
 * JsonParamBaseConverter and copies values into Params by matching ParamType; saving does the
 * reverse merge and reserializes. The host must assign Dialog before ShowDialog can show anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LYPUtils;
using LYPUtils.Common;
using SaveData.BaseDatas;

namespace DbModels
{
    /// <summary>
    /// 控制台参数显示类
    /// </summary>
    public class Param
    {
        /// <summary>
        /// 窗口显示函数
        /// </summary>
        public static Func<Param, bool?> Dialog { get; set; }
        /// <summary>
        /// Params is the live list the dialog edits; ParamClone holds whatever list was last
        /// deserialized from storage and is the merge target when saving.
        /// </summary>
        List<ParamBase> _Params;
        List<ParamBase> _ParamClone;
        GenerateModel _GenerateModel;
        /// <summary>
        /// 参数列表
        /// </summary>
        public List<ParamBase> Params
        {
            get
            {
                return _Params;
            }

            set
            {
                _Params = value;
            }
        }

        /// <summary>
        /// 参数克隆
        /// </summary>
        public List<ParamBase> ParamClone
        {
            get
            {
                return _ParamClone;
            }

            set
            {
                _ParamClone = value;
            }
        }

        /// <summary>
        /// 对应的代码生成器
        /// </summary>
        public GenerateModel GenerateModel
        {
            get
            {
                return _GenerateModel;
            }

            set
            {
                _GenerateModel = value;
            }
        }

        readonly string label_title;
        /// <summary>
        /// 参数名
        /// </summary>
        public string Title
        {
            get { return label_title; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="title">参数描述，显示到窗体</param>
        /// <param name="generateModel">对应的代码生成器</param>
        /// <param name="paramBases">控制台参数组</param>
        public Param(string title, GenerateModel generateModel, params ParamBase[] paramBases)
        {
            this.label_title = title;
            this.Params = new List<ParamBase>();
            this.ParamClone = new List<ParamBase>();
            this.GenerateModel = generateModel;
            // Rejects a second parameter of the same ParamType, because restoring and saving match
            // parameters by type alone; titles are not checked here, unlike in AddParam.
            foreach (var item in paramBases)
            {
                var idx = this.Params.FindIndex(m => m.ParamType == item.ParamType);
                if (idx >= 0)
                {
                    throw new Exception($"传入的参数「{title}」存在重复类型项,Type：「{item.ParamType.ToString()}」");
                }
                this.Params.Add(item);
            }
        }
        /// <summary>
        /// 参数对话框本身，设置参数值时交给参数
        /// </summary>
        public Param Used
        {
            get { return this; }
        }

        /// <summary>
        /// 值属于当前模板（有生成器）还是全局
        /// </summary>
        public bool CurOrGlobal
        {
            // True only for a real generator; no generator or LocalConfig counts as global, and
            // SaveParemeter copies values into the project file only when this is true.
            get { return GenerateModel != null && GenerateModel != TemplateInfos.SystemTemplate.LocalConfig; }
        }

        /// <summary>
        /// 参数中的文件：相对路径在当前模板时按模板目录，没有时为空
        /// </summary>
        public string GetFileName(string file, bool curOrGlobal)
        {
            // Null or empty input gives null. A relative path is joined to the template's TempPath
            // only when curOrGlobal is true and that path is known: out/a.cs with TempPath T gives
            // T/out/a.cs, while a rooted path or a false flag returns the input unchanged.
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }
            var dir = GenerateModel?._templateInfo?.TempPath;
            return curOrGlobal && !System.IO.Path.IsPathRooted(file) && dir != null ? System.IO.Path.Combine(dir, file) : file;
        }

        /// <summary>
        /// 参数中的目录：相对路径在当前模板时按模板目录，没有时为空
        /// </summary>
        public string GetFolder(string dir, bool curOrGlobal)
        {
            // Directories follow exactly the same rule as files.
            return GetFileName(dir, curOrGlobal);
        }

        static string SaveName = LogHelper.LogPath + "/Param/" + "config3.bin";
        /// <summary>
        /// 显示对话框，并进行赋值操作
        /// </summary>
        /// <returns>用户是否点击了确定</returns>
        public bool? ShowDialog(string identification, bool IsProject = false)
        {
            LogHelper.WriteLog("窗体" + this.Title + "开始显示,生成器为" + this.GenerateModel?.GetHashCode() + ",标识符为：" + identification);
            // Chooses where saved values come from: the project-wide string when IsProject is set
            // and project data exists; otherwise LocalConfig when there is no generator, or the
            // generator's project file entry when a file with this identification exists. In any
            // other case Params keep their current values.
            if (IsProject && SaveProject.ProjectData != null)
            {
                this.RestoreParemeter(true);
            }
            else
            {
                if (this.GenerateModel == null)
                {
                    this.RestoreParemeter(false);
                }
                else if (SaveProject.ProjectData.Files.Exists(m => m.FileId == identification))
                {
                    this.RestoreParemeter(false);
                }
            }
            // Without a host-supplied Dialog nothing is shown or saved, and the result is null.
            if (Param.Dialog == null)
            {
                LogHelper.WriteLog("窗体" + this.Title + "未定义Dialog函数，无法创建窗体", LogHelper.MessageType.ERROR);
                return null;
            }

            var ret = Param.Dialog(this);
            // Values are stored only on true; false or null leaves storage unchanged, though
            // restored values remain in Params.
            if (ret == true)
            {
                if (IsProject)
                {
                    this.SaveParemeter(true);
                }
                else
                {
                    this.SaveParemeter(false);
                }
            }
            LogHelper.WriteLog("窗体" + this.Title + ",标识符为：" + identification + ",等于:" + ret + "，显示结束");
            return ret;

        }
        /// <summary>
        /// 复制列表
        /// </summary>
        /// <param name="orgs"></param>
        /// <param name="tos"></param>
        /// <returns></returns>
        public static bool CopyTo(List<ParamBase> orgs, List<ParamBase> tos)
        {
            // Walks the target list and, for each target, copies Value and DefaultValue from every
            // source item of the same ParamType, so when the source has duplicates the last one
            // wins. Targets with no match keep their values, source items with no target are
            // ignored, and the result is always true. The casts require both sides of a type to be
            // the same subclass.
            foreach (var item in tos)
            {
                var items = orgs.FindAll(m => m.ParamType == item.ParamType);
                if (items == null || items.Count <= 0)
                {
                    continue;
                }
                foreach (var param in items)
                {
                    switch (param.ParamType)
                    {
                        case ParamType.Bool:
                            ((BoolParam)item).Value = ((BoolParam)param).Value;
                            ((BoolParam)item).DefaultValue = ((BoolParam)param).DefaultValue;
                            break;
                        case ParamType.Int:
                            ((IntParam)item).Value = ((IntParam)param).Value;
                            ((IntParam)item).DefaultValue = ((IntParam)param).DefaultValue;
                            break;
                        case ParamType.Double:
                            ((DoubleParam)item).Value = ((DoubleParam)param).Value;
                            ((DoubleParam)item).DefaultValue = ((DoubleParam)param).DefaultValue;
                            break;
                        // String, Dir, File, SaveFile, Select and MSelect all hold text.
                        default:
                            ((ValueBase<string>)item).Value = ((ValueBase<string>)param).Value;
                            ((ValueBase<string>)item).DefaultValue = ((ValueBase<string>)param).DefaultValue;
                            break;
                    }
                }
            }
            return true;
        }

        private void CheckIsRepeatName()
        {
            // First pass: any live parameter whose type and title occur more than once among the
            // restored clones throws.
            foreach (var item in Params)
            {
                var _items = this.ParamClone.FindAll(m => m.ParamType == item.ParamType && m.ParamTitle == item.ParamTitle);
                if (_items.Count > 1)
                {
                    throw new Exception($"传入的参数「{Title}」存在重复项,Type：「{item.ParamType.ToString()}」,Title：「{item.ParamTitle}」");
                }
            }
            // Second pass: any title shared by two restored clones throws, whatever their types.
            var group = this.ParamClone.GroupBy(m => new { m.ParamTitle });
            foreach (var item in group)
            {
                if (item.Count() > 1)
                {
                    throw new Exception($"传入的参数「{Title}」存在重复项,Title：「{item.Key.ParamTitle}」");
                }
            }
        }

        /// <summary>
        /// Copies stored values into Params. A missing project string or a missing Title key
        /// returns with Params untouched; otherwise the stored list is deserialized, checked for
        /// repeats, then copied over by type. When a generator exists but the project has no file
        /// for its Identification, the previous ParamClone is checked and copied instead.
        /// </summary>
        private void RestoreParemeter(bool isProject)
        {
            if (isProject)
            {
                if (string.IsNullOrEmpty(SaveProject.ProjectData.Params))
                {
                    return;
                }
                this.ParamClone = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ParamBase>>(SaveProject.ProjectData.Params, new JsonParamBaseConverter());
                this.CheckIsRepeatName();
                CopyTo(this.ParamClone, this.Params);
            }
            else
            {
                if (this.GenerateModel == null)
                {
                    var generateModel = TemplateInfos.SystemTemplate.LocalConfig;
                    if (!generateModel.Documentation.Params.ContainsKey(Title))
                        return;
                    this.ParamClone = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ParamBase>>(generateModel.Documentation.Params[this.Title], new JsonParamBaseConverter());
                }
                else if (SaveProject.ProjectData.Files.Exists(m => m.FileId == this.GenerateModel.Identification))
                {
                    var item = SaveProject.ProjectData.Files.Find(m => m.FileId == this.GenerateModel.Identification);
                    if (!item.Params.ContainsKey(Title))
                        return;
                    this.ParamClone = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ParamBase>>(item.Params[this.Title], new JsonParamBaseConverter());
                }
                this.CheckIsRepeatName();
                CopyTo(this.ParamClone, this.Params);
            }
        }

        /// <summary>
        /// Saving merges rather than replaces: when a stored list already exists it is
        /// deserialized, the live values are copied onto entries of matching type, and the result
        /// is written back, so stored parameters that Params lacks survive. Only the first save
        /// serializes Params directly.
        /// </summary>
        private void SaveParemeter(bool isProject)
        {
            if (isProject)
            {
                if (string.IsNullOrEmpty(SaveProject.ProjectData.Params))
                {
                    SaveProject.ProjectData.Params = Newtonsoft.Json.JsonConvert.SerializeObject(Params) ;
                }
                else
                {
                    this.ParamClone = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ParamBase>>(SaveProject.ProjectData.Params, new JsonParamBaseConverter());
                    CopyTo(this.Params, this.ParamClone);
                    SaveProject.ProjectData.Params = Newtonsoft.Json.JsonConvert.SerializeObject(this.ParamClone);
                }
                // Writes the project data out right after its Params string changes.
                SaveProject.SaveCurrentData();
            }
            else
            {
                if (this.GenerateModel == null)
                {
                    // Assigns the property itself, so after the first save this Param keeps
                    // LocalConfig as its generator and later restores no longer take the
                    // no-generator branch.
                    GenerateModel = TemplateInfos.SystemTemplate.LocalConfig;
                }
                if (this.GenerateModel.Documentation.Params == null)
                {
                    LogHelper.WriteLog("", LogHelper.MessageType.INFO);
                    this.GenerateModel.Documentation.Params = new Dictionary<string, string>();
                }
                if (this.GenerateModel.Documentation.Params.ContainsKey(Title) == true && !string.IsNullOrEmpty(this.GenerateModel.Documentation.Params[Title]))
                {
                    this.ParamClone = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ParamBase>>(this.GenerateModel.Documentation.Params[Title], new JsonParamBaseConverter());
                    CopyTo(this.Params, this.ParamClone);
                    this.GenerateModel.Documentation.Params[Title] = Newtonsoft.Json.JsonConvert.SerializeObject(this.ParamClone);
                }
                else
                {
                    this.GenerateModel.Documentation.Params.Add(Title, Newtonsoft.Json.JsonConvert.SerializeObject(Params));
                }
                // 生成器的参数按它的标识保存到项目数据，下次按这个标识恢复
                if (CurOrGlobal)
                {
                    // The copy is keyed by the generator's Identification; a missing ProjectFile
                    // is created so the next restore finds it.
                    var file = SaveProject.ProjectData.Files.Find(m => m.FileId == this.GenerateModel.Identification);
                    if (file == null)
                    {
                        file = new ProjectFile { FileId = this.GenerateModel.Identification };
                        SaveProject.ProjectData.Files.Add(file);
                    }
                    file.Params[Title] = this.GenerateModel.Documentation.Params[Title];
                    SaveProject.SaveCurrentData();
                }
            }
        }
        /// <summary>
        /// 添加控制台参数项
        /// </summary>
        /// <param name="paramBase"></param>
        public void AddParam(ParamBase paramBase)
        {
            // Unlike the constructor, this rejects a duplicate title as well as a duplicate type.
            if (this.Params.Count(m => m.ParamTitle == paramBase.ParamTitle) > 0)
            {
                throw new Exception($"传入的参数「{Title}」存在重复项,Title：「{ paramBase.ParamTitle }」");
            }
            if (this.Params.Count(m => m.ParamType == paramBase.ParamType) > 0)
            {
                throw new Exception($"传入的参数「{Title}」存在重复项,Type：「{paramBase.ParamType.ToString()}」");
            }
            this.Params.Add(paramBase);
        }
    }
}
