using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Telbebex.Framework.Core.Interfaces.Model;
using Telbebex.Framework.Core.Interfaces.UI;

namespace Telbebex.Framework.Core.Interfaces.Services
{
    /// <summary>
    /// The main window of the application.
    /// </summary>
    public interface IMainWindowService
    {
    }

    public interface IConfigurationServiceBase
    {
        ICompany GetActiveCompany();

        object GetLocalConfiguration(string key);

        void SetLocalConfiguration(string key, object value);

        void LoadApplicationSkinFromSettings();
    }

    public interface IUsersServiceBase
    {
        IUser ActiveUser { get; }

        void Login();
    }

    public interface IUpdateCheckerService
    {
        Task TryHiddenUpdateIfExistsAsync();

        void CheckForUpdate();
    }

    public interface IUpdaterService
    {
        bool HasNewVersion();
    }

    public interface IActivationService
    {
        Task SendProgramDataAsync();

        void StartListeningForMessages();

        void ShowSenderaLoginPage(string username, string password);
    }

    public interface INewsCheckerService
    {
        void CheckForNews();
    }

    public interface INavigationService
    {
        void OpenScheduleView();
    }

    public interface IConvertingInEuroService
    {
        void CheckIfDatabaseIsConvertedInEuro();
    }

    public interface INewThemePromptService
    {
        void CheckForNewThemePrompt();
    }

    public interface IErrorReportingService
    {
        void ReportError(Exception exception);
    }

    public interface IMainMenuManagerService
    {
        IMainMenuItem GetItem(string name);
    }

    /// <summary>
    /// Exports data tables to an Excel file.
    /// </summary>
    public interface IExcelExportService
    {
        void ExecuteExcelExport(DataTable dataTable);

        void ExecuteExcelExport(IEnumerable<DataTable> dataTables);
    }
}
