using System;
using Oracle.ManagedDataAccess.Client;
using OracleDbInfo;
using Xunit;

namespace CodeGeneration.Tests.OracleDbInfo
{
    /// <summary>
    /// The Oracle helper's error paths, against a data source on 127.0.0.1 where no listener runs.
    /// </summary>
    public class DbHelperOracleTests
    {
        [Fact]
        public void AnUnreachableServerFailsTheStatementAndThePlainQuery()
        {
            var helper = new DbHelperOracle("Data Source=127.0.0.1:1/XE;User Id=codegen;Password=codegen;Connection Timeout=5");
            Assert.False(helper.TestConnection());
            Assert.ThrowsAny<OracleException>(() => helper.ExecuteNonQuery("delete from t"));
            Assert.ThrowsAny<OracleException>(() => helper.Query("select 1 from dual"));
        }
    }
}
