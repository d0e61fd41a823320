/*
 * Carries one release record: an identifier, version text, description and entry time, plus the
 * details shown in the update window, such as the release time, the required .NET version, the
 * addresses of the version file and update package, and the change notes. All members are plain
 * stored properties.
 */
using LYPUtils.Common;
using System;

namespace DbModels
{
    /// <summary>
    /// 升级文件
    /// </summary>
    public class UpdateinfoModel : BindBase
    {
        int _Id;
        string _Ver;
        string _Description;
        /// <summary>
        /// InputTime is not nullable and reads as DateTime.MinValue until set, unlike AddTime
        /// below, which stays null.
        /// </summary>
        DateTime _InputTime;

        public int Id
        {
            get
            {
                return _Id;
            }

            set
            {
                _Id = value;
            }
        }

        public string Ver
        {
            get
            {
                return _Ver;
            }

            set
            {
                _Ver = value;
            }
        }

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

        public DateTime InputTime
        {
            get
            {
                return _InputTime;
            }

            set
            {
                _InputTime = value;
            }
        }

        #region 更新窗体使用的更新信息
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime? AddTime { get; set; }

        /// <summary>
        /// 需要的.NET版本
        /// </summary>
        public string SaveCsVer { get; set; }

        /// <summary>
        /// 版本信息文件（ini）的地址
        /// </summary>
        public Uri VerUrlV4 { get; set; }

        /// <summary>
        /// 更新程序压缩文件的地址
        /// </summary>
        public Uri VerUrlZipV4 { get; set; }

        /// <summary>
        /// 更新内容
        /// </summary>
        public string VUpdateInfoStr { get; set; }
        #endregion
    }
}
