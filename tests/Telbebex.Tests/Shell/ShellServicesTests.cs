using System;
using System.Data.SqlClient;
using System.IO;
using Telbebex.Framework.Core.Common;
using Telbebex.Framework.RTDServer;
using Telbebex.InvoicePro.Core.Shell.Services;
using Telbebex.SqlServer;
using Unity;
using Xunit;

namespace Telbebex.Tests.Shell
{
    /// <summary>
    /// The shell's local configuration and its database services, against the SQL Server stand-in on a free port.
    /// </summary>
    public class ShellServicesTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "shell-" + Guid.NewGuid().ToString("N"));
        private readonly ConfigurationService configuration;
        private TdsServer sqlServer;

        public ShellServicesTests()
        {
            this.configuration = new ConfigurationService(this.folder);
        }

        public void Dispose()
        {
            SqlConnection.ClearAllPools();
            this.sqlServer?.Stop();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void LocalConfigurationKeepsTypedValuesInItsFile()
        {
            Assert.Null(this.configuration.GetLocalConfiguration(ConfigurationKeyBase.IsCheckForUpdate));
            this.configuration.SetLocalConfiguration(ConfigurationKeyBase.IsCheckForUpdate, false);
            this.configuration.SetLocalConfiguration(ConfigurationKeyBase.IsCheckForUpdate, true);
            this.configuration.SetLocalConfiguration(ConfigurationKeyBase.LastCheckForUpdateDate, "10.12.2026");

            var reread = new ConfigurationService(this.folder);
            Assert.Equal(true, reread.GetLocalConfiguration(ConfigurationKeyBase.IsCheckForUpdate));
            Assert.Equal("10.12.2026", reread.GetLocalConfiguration(ConfigurationKeyBase.LastCheckForUpdateDate));
            Assert.Null(reread.GetLocalConfiguration("Missing"));
            Assert.Equal(true, new Configuration(this.folder + Path.DirectorySeparatorChar, "LocalConfiguration.xml").GetLocalConfiguration(ConfigurationKeyBase.IsCheckForUpdate));
        }

        [Fact]
        public void DatabaseServicesWorkOnTheProductDatabase()
        {
            Assert.Null(this.configuration.GetActiveCompany());
            this.sqlServer = TdsServer.Start(0, this.folder);
            this.configuration.SetLocalConfiguration(ConfigurationKeyBase.Server, "localhost," + this.sqlServer.Port);
            this.configuration.SetLocalConfiguration(ConfigurationKeyBase.Catalog, "InvoicePro");
            this.configuration.SetLocalConfiguration(ConfigurationKeyBase.UserName, "sa");
            this.configuration.SetLocalConfiguration(ConfigurationKeyBase.Password, "IQXSH/Vn0+YBQlprJE/vbQ==");
            var database = new Database(new Configuration(this.folder + Path.DirectorySeparatorChar, "LocalConfiguration.xml").ApplicationConnectionString);
            database.ExecuteSingle(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql"))
                + "INSERT INTO Company VALUES ('Телбебекс ООД', '5.2', 'BGN'); INSERT INTO DeadlockPrevention VALUES ('Invoice', 7, 'Иван', CURRENT_TIMESTAMP);");

            new DataActivityDatabaseService(this.configuration).SaveDataActivity(ActivityType.Logout, EntityTypeName.User, "O'Brien");
            Assert.Equal("Logout User O'Brien 0", database.ExecuteSingle("SELECT ActivityType || ' ' || EntityType || ' ' || Name || ' ' || EntityId FROM DataActivity WHERE ActivityDate IS NOT NULL"));

            new DeadlockPreventionService(this.configuration).DeleteAllDeadlockPreventions();
            Assert.Equal(0L, database.ExecuteSingle("SELECT COUNT(*) FROM DeadlockPrevention"));

            var company = this.configuration.GetActiveCompany();
            Assert.Equal(("Телбебекс ООД", "5.2"), (company.CompanyName, company.Version));

            // a currency other than the euro leads to the dialog, whose WPF assembly is not on this machine
            var euro = new ConvertingInEuroService(new UnityContainer(), this.configuration);
            Assert.Contains("PresentationFramework", Assert.Throws<FileNotFoundException>(euro.CheckIfDatabaseIsConvertedInEuro).Message);
            database.ExecuteSingle("UPDATE Company SET Currency = 'EUR'");
            euro.CheckIfDatabaseIsConvertedInEuro();
        }
    }
}
