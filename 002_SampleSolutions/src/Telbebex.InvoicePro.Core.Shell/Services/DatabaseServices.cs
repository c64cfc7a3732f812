namespace Telbebex.InvoicePro.Core.Shell.Services
{
    using System;
    using System.Windows;
    using Telbebex.Framework.Core.Common;
    using Telbebex.Framework.Core.Interfaces.DatabaseServices;
    using Telbebex.Framework.Core.Interfaces.Services;
    using Telbebex.Framework.Translation;
    using Telbebex.InvoicePro.Core.Interfaces.Services;
    using Unity;

    /// <summary>
    /// Records the users' data activity in the product's database.
    /// </summary>
    public class DataActivityDatabaseService : IDataActivityDatabaseService
    {
        private readonly ConfigurationService configuration;

        public DataActivityDatabaseService(ConfigurationService configuration)
        {
            this.configuration = configuration;
        }

        public void SaveDataActivity(ActivityType activityType, EntityTypeName entityTypeName, string name, int entityId = 0)
        {
            this.configuration.OpenDatabase()?.ExecuteSingle(string.Format(
                "INSERT INTO DataActivity (ActivityType, EntityType, Name, EntityId, ActivityDate) VALUES ('{0}', '{1}', '{2}', {3}, CURRENT_TIMESTAMP)",
                activityType,
                entityTypeName,
                name.Replace("'", "''"),
                entityId));
        }
    }

    /// <summary>
    /// Keeps the deadlock-prevention records in the product's database.
    /// </summary>
    public class DeadlockPreventionService : IDeadlockPreventionService
    {
        private readonly ConfigurationService configuration;

        public DeadlockPreventionService(ConfigurationService configuration)
        {
            this.configuration = configuration;
        }

        public void DeleteAllDeadlockPreventions()
        {
            this.configuration.OpenDatabase()?.ExecuteSingle("DELETE FROM DeadlockPrevention");
        }
    }

    /// <summary>
    /// Tells the user when the product's database still keeps its amounts in a currency other than the euro.
    /// </summary>
    public class ConvertingInEuroService : IConvertingInEuroService
    {
        private readonly IUnityContainer container;

        private readonly ConfigurationService configuration;

        public ConvertingInEuroService(IUnityContainer container, ConfigurationService configuration)
        {
            this.container = container;
            this.configuration = configuration;
        }

        public void CheckIfDatabaseIsConvertedInEuro()
        {
            string currency = Convert.ToString(this.configuration.OpenDatabase()?.ExecuteSingle("SELECT Currency FROM Company"));
            if (!string.IsNullOrEmpty(currency) && currency != "EUR")
            {
                this.ShowNotConverted(currency);
            }
        }

        private void ShowNotConverted(string currency)
        {
            this.container.Resolve<IDialogWindowManagerService>().ShowMessageBox(
                string.Format(Translator.GetString("strDatabaseNotConvertedInEuro"), currency),
                Translator.GetString("strWarning"),
                MessageBoxButton.OK,
                MessageBoxImage.Warning);
        }
    }
}
