using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Telbebex.Framework.RTDServer;
using Telbebex.SqlServer;
using Xunit;

namespace Telbebex.Tests.RTDServer
{
    /// <summary>
    /// The local configuration file and the queries it leads to, against the SQL Server stand-in on a free port.
    /// </summary>
    public class ConfigurationDatabaseTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "rtd-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly TdsServer sqlServer;
        private readonly Configuration config;

        public ConfigurationDatabaseTests()
        {
            this.sqlServer = TdsServer.Start(0, this.folder);
            var entries = new[] { ("Server", "localhost," + this.sqlServer.Port), ("Catalog", "Sales"), ("UserName", "rtd"), ("Password", "IQXSH/Vn0+YBQlprJE/vbQ==") }
                .Select(e => "<LocalConfiguration><Key>" + e.Item1 + "</Key><Value xsi:type=\"xsd:string\">" + e.Item2 + "</Value></LocalConfiguration>");
            File.WriteAllText(this.folder + "Local.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><ArrayOfLocalConfiguration xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" "
                + "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" + string.Concat(entries) + "</ArrayOfLocalConfiguration>");
            this.config = new Configuration(this.folder, "Local.xml");
        }

        public void Dispose()
        {
            SqlConnection.ClearAllPools();
            this.sqlServer.Stop();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void R3_ConfigurationReadsTheLocalFile()
        {
            Assert.Equal("Sales", this.config.GetLocalConfiguration("Catalog"));
            Assert.Null(this.config.GetLocalConfiguration("Missing"));
            Assert.Equal("Data Source=localhost," + this.sqlServer.Port + ";Initial Catalog=Sales;Persist Security Info=True;User ID=rtd;Password=Test.Pass1;MultipleActiveResultSets=true;",
                this.config.ApplicationConnectionString);
        }

        [Fact]
        public void R4_DatabaseRunsQueriesOnSqlServer()
        {
            var database = new Database(this.config.ApplicationConnectionString);
            Assert.Equal(3L, database.ExecuteSingle("create table Sales (Id integer, Amount real, Client text); "
                + "insert into Sales values (1, 10.5, 'Иван'), (2, null, null), (3, 2, 'Мария'); select count(*) from Sales"));
            Assert.Equal(new object[] { "Иван", DBNull.Value, "Мария" }, database.ExecuteColumn("select Client from Sales order by Id"));
            Assert.Equal(new object[] { 10.5, DBNull.Value, 2.0 }, database.ExecuteColumn("select Amount from Sales order by Id"));
            Assert.Null(database.ExecuteSingle("select Id from Sales where Id > 3"));
            Assert.True(File.Exists(this.folder + "Sales.db"));
        }

        [Fact]
        public void BadQueriesRaiseSqlException()
        {
            var database = new Database(this.config.ApplicationConnectionString);
            Assert.Contains("no such table: Missing", Assert.Throws<SqlException>(() => database.ExecuteSingle("select * from Missing")).Message);
            Assert.Throws<SqlException>(() => database.ExecuteColumn("selec 1"));
        }
    }
}
