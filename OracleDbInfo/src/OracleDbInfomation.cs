using DbModels;
using DbModels.Connectoin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace OracleDbInfo
{
    public partial class OracleDbInfomation : DbInfoBase
    {
        /// <summary>
        /// 读到的外键，键为"数据库/表/列"
        /// </summary>
        Dictionary<string, ForeignKey> DicSaveForeginKey = new Dictionary<string, ForeignKey>();
        /// <summary>
        /// Reads the login user's schema as the one database and hands it to InitDb, which reads
        /// its tables, resolves foreign keys and calls InitDbAfter.
        /// </summary>
        public override void InitDbs(Action InitDbAfter)
        {
            string[] Dbs = this.GetDbNames(false);

            if (Dbs.Length > 0)
            {
                this.InitDb(Dbs, InitDbAfter);
                return;
            }
            // No schema could be read (the server cannot be reached): nothing to load.
            IsBusyInitDb = false;
            if (InitDbAfter != null)
            {
                InitDbAfter();
            }
        }

        public override string DbTypeName
        {
            get { return "Oracle"; }
        }

        public override string SqlParameter
        {
            get
            {

                // Oracle的参数以冒号开头
                return ":";
            }
        }

        public override ConnectoinBase GetConnecionInfo()
        {
            return (AdapterInfoMation?.Connectoin as OracleConnectionInfo) ?? new OracleConnectionInfo();
        }

        public override string[] GetDbNames(bool IsTestAfter)
        {
            // The login user's schema is the only database, so the tree gets one database node,
            // and that name is also passed on as the owner in queries.
            string owner = this.DbOwnner;
            return owner == null ? new string[0] : new string[] { owner };
        }

        /// <summary>
        /// 登录用户的模式名（表的所有者），连不上时为null
        /// </summary>
        private string DbOwnner
        {
            get { return this.GetDbHelperOracle().GetSingle("select user from dual") as string; }
        }

        public override System.Windows.FrameworkElement GetEditConnectionElement()
        {
            ConnectionEelement editElement = new ConnectionEelement();
            // Edits the connection directly through binding, so changes apply before any save or
            // cancel.
            editElement.DataContext = GetConnecionInfo();
            return editElement;
        }

        public override FrameworkElement GetIcon()
        {
            return new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/OracleDbInfo;component/img/Oracle.png")) };
        }

        public override bool TestConn()
        {
            DbHelperOracle dbHelperOracle = this.GetDbHelperOracle();
            // Opens a connection with the connection's settings.
            return dbHelperOracle.TestConnection();
        }
    }
}
