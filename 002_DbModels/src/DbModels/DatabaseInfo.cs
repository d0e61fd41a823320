namespace DbModels
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// A database node holding its name and table types.
    /// </summary>
    public class DatabaseInfo : TreeBase
    {
        private string _DbName;

        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        private ObservableCollection<TableType> obsTables;

        public ObservableCollection<TableType> ObsTableTypes
        {
            get { return obsTables; }
            set { obsTables = value; }
        }
    }
}
