using LYPUtils.Common;
using System;

namespace DbModels
{
    /// <summary>
    /// 升级文件
    /// </summary>
    public class UpdateinfoModel : BindBase
    {
        /// <summary>
        /// One update record: an id, version text, description and the time it was entered.
        /// </summary>
        int _Id;
        string _Ver;
        string _Description;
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
    }
}
