/*
 * Is the JSON shape of an export file. SaveConnInfo.SaveToFile fills the adapter and dictionary
 * lists, and ImportByFile reads them back, matching dictionary entries to adapters through
 * ConnsUid. Each list starts empty, so a file without one of them still yields an empty list.
 */
using System.Collections.Generic;

namespace DbModels
{
    using LYPUtils;
    using Newtonsoft.Json;
    using SaveData.Model;

    public class OutConnectionInfos
    {
        List<AdapterInfo> lisAdpaters = new List<AdapterInfo>();

        public List<AdapterInfo> LisAdpaters
        {
            get { return lisAdpaters; }
            set { lisAdpaters = value; }
        }

        List<DicsModel> lisDicModels = new List<DicsModel>();

        public List<DicsModel> LisDicModels
        {
            get { return lisDicModels; }
            set { lisDicModels = value; }
        }

        List<DicsModel> lisDicMobanSets = new List<DicsModel>();

        public List<DicsModel> LisDicMobanSets
        {
            get { return lisDicMobanSets; }
            set { lisDicMobanSets = value; }
        }
    }
}
