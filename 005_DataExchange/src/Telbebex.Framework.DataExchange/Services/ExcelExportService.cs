/*
 * Exports one or more DataTables to an .xls or .xlsx file through the xlsgen COM engine. A public
 * ExecuteExcelExport asks the user for a path, then queues the work on the dispatcher service.
 * ExportWithExceptionHandler runs the export delegate, shows a translated message box if it fails,
 * and in its finally block closes the workbook and releases the engine. The engine and wbk fields
 * carry these COM objects from ExecuteExport to that cleanup, so only one export's objects are
 * tracked at a time. GetExportConfiguration sets the column layout, and XlsgenExtensions.FillTable
 * writes the cells.
 */
namespace Telbebex.Framework.DataExchange.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Forms;

    using Telbebex.Framework.Translation;
    using Telbebex.Framework.Core.Services;
    using Telbebex.Framework.Core.Interfaces.Services;
    using Telbebex.Framework.DataExchange.Helpers;
    using Telbebex.Framework.DataExchange.Helpers.Enums;
    using Telbebex.Framework.DataExchange.Helpers.Extentions;

    using Unity;

    using Interop.xlsgen;

    /// <summary>
    /// Provides data for excel export.
    /// </summary>
    internal class ExcelExportService : IExcelExportService
    {
        /// <summary>
        /// Used to resolve the dispatcher and dialog services at the moment each is needed.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// COM objects of the current export. ExecuteExport sets them, and
        /// ExportWithExceptionHandler closes and releases them.
        /// </summary>
        private CoXlsEngine engine;
        private IXlsWorkbook wbk;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelExportService"/> class.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        public ExcelExportService(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Exports the data to excel.
        /// </summary>
        /// <param name="dataTable">The data table.</param>
        public void ExecuteExcelExport(DataTable dataTable)
        {
            // The save dialog runs on the calling thread before any work is queued; cancelling
            // ends the call with nothing written.
            var exportLocation = this.GetFileLocation();
            if (exportLocation == null)
            {
                return;
            }

            // Queues the export and returns without waiting for it; failures are reported by a
            // message box, not to the caller.
            this.container.Resolve<IDispatcherThreadService>().InvokeAsync(async () =>
            {
                await this.ExportWithExceptionHandler(() =>
                {
                    // DateTime columns are turned into text on a copy, so the caller's table stays
                    // unchanged.
                    this.ExecuteExport(this.ConvertDateTimeToDateOnly(dataTable), exportLocation);
                });
            });
        }

        /// <summary>
        /// Builds a copy whose DateTime columns are typed as string and hold the date in the
        /// current culture's short date pattern, which drops the time part. DBNull and other values
        /// are copied as they are.
        /// </summary>
        private DataTable ConvertDateTimeToDateOnly(DataTable dataTable)
        {
            var resultDt = dataTable.Clone();
            foreach (DataColumn dataColumn in resultDt.Columns)
            {
                if (dataColumn.DataType == typeof(DateTime))
                {
                    // DataType is changed on the clone while it still has no rows, before any are
                    // added.
                    dataColumn.DataType = typeof(string);
                }
            }

            foreach (DataRow dataRow in dataTable.Rows)
            {
                DataRow newRow = resultDt.NewRow();
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    if (dataColumn.DataType == typeof(DateTime) && dataRow[dataColumn] is DateTime)
                    {
                        newRow[dataColumn.ColumnName] = ((DateTime)dataRow[dataColumn]).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    }
                    else
                    {
                        newRow[dataColumn.ColumnName] = dataRow[dataColumn];
                    }
                }

                resultDt.Rows.Add(newRow);
            }

            return resultDt;
        }

        /// <summary>
        /// Exports the <see cref="DataTable"/> to excel.
        /// </summary>
        /// <param name="dataTables">The excel <see cref="DataTable"/>s.</param>
        public void ExecuteExcelExport(IEnumerable<DataTable> dataTables)
        {
            var exportLocation = this.GetFileLocation();
            if (exportLocation == null)
            {
                return;
            }

            // These tables are passed on unchanged, so their DateTime columns are not converted to
            // text.
            this.container.Resolve<IDispatcherThreadService>().InvokeAsync(async () =>
            {
                await this.ExportWithExceptionHandler(() =>
                    {
                        this.ExecuteExport(dataTables, exportLocation);
                    });
            });
        }

        /// <summary>
        /// Gets the file location.
        /// </summary>
        /// <returns>File location as a <see cref="string"/>.</returns>
        protected virtual string GetFileLocation()
        {
            // Offers .xls and .xlsx. A name with neither extension gets ".xls" appended, so
            // "report" becomes "report.xls". Cancelling returns null.
            var dialog = new SaveFileDialog
                             {
                                InitialDirectory = "C:\\",
                                Filter =
                                    "Excel|*.xls|Excel 2010|*.xlsx",
                                CheckPathExists = true
                             };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.FileName.EndsWith(".xls")
                       || dialog.FileName.EndsWith(".xlsx")
                           ? dialog.FileName
                           : dialog.FileName + ".xls";
            }

            return null;
        }

        /// <summary>
        /// Executes the excel export.
        /// </summary>
        /// <param name="dataTable">The excel <see cref="DataTable"/>s.</param>
        /// <param name="fileLocation">The file location.</param>
        protected virtual void ExecuteExport(DataTable dataTable, string fileLocation)
        {
            if (dataTable != null)
            {
                // The engine is stored in the field before the in-use check, so the cleanup in
                // ExportWithExceptionHandler releases it even when the export stops early.
                this.engine = (CoXlsEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("089D25AC-7618-4FEF-9BB1-6FDDF1FD3B3A")));
                // A locked existing file stops the export with a message naming the path; wbk
                // stays null, so there is no workbook to close.
                if (this.IsFileInUse(fileLocation))
                {
                    this.container.Resolve<IDialogWindowManagerService>().ShowMessageBox(
                        string.Format(Translator.GetString("strFileInUse"), fileLocation),
                        Translator.GetString("strError"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                    return;
                }

                this.wbk = this.engine.New(fileLocation);
                this.wbk.AddWorksheet("Sheet1");

                // Sheets are indexed from 1, so this is the sheet just added.
                var sheet = this.wbk[1];

                if (dataTable.Rows.Count > 0)
                {
                    // Data starts at row 2 with titles in row 1. GetExportConfiguration's indexes
                    // start at 2 and fromColumn is 2, so the first table column lands in column 3.
                    XlsgenExtensions.FillTable(sheet, dataTable, 2, 2, this.GetExportConfiguration(dataTable));
                }
            }
        }

        /// <summary>
        /// Executes the excel export.
        /// </summary>
        /// <param name="dataTables">The excel <see cref="DataTable"/>s.</param>
        /// <param name="fileLocation">The file location.</param>
        protected virtual void ExecuteExport(IEnumerable<DataTable> dataTables, string fileLocation)
        {
            if (dataTables == null)
            {
                return;
            }

            this.engine = (CoXlsEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("089D25AC-7618-4FEF-9BB1-6FDDF1FD3B3A")));
            var fromRow = 2;
            if (this.IsFileInUse(fileLocation))
            {
                this.container.Resolve<IDialogWindowManagerService>().ShowMessageBox(
                    string.Format(Translator.GetString("strFileInUse"), fileLocation),
                    Translator.GetString("strError"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                return;
            }

            this.wbk = this.engine.New(fileLocation);
            this.wbk.AddWorksheet("Sheet1");
            // Every table goes onto the same first sheet, stacked from top to bottom.
            foreach (var dataTable in dataTables)
            {
                var sheet = this.wbk[1];

                if (dataTable.Rows.Count > 0)
                {
                    XlsgenExtensions.FillTable(sheet, dataTable, fromRow, 2, this.GetExportConfiguration(dataTable));
                    // The next start row skips the data plus two rows. A 10-row table at row 2
                    // fills rows 2 to 11, leaves row 12 free, and puts the next title in row 13
                    // with data from row 14. Empty tables are skipped and take no space.
                    fromRow += dataTable.Rows.Count + 2;
                }
            }
        }

        /// <summary>
        /// Exports <see cref="DataTable"/> to excel.
        /// </summary>
        /// <param name="exportMethod">The export method.</param>
        protected virtual async Task ExportWithExceptionHandler(Action exportMethod)
        {
            try
            {
                // The fields are cleared first so that the finally block handles only objects
                // created by this run.
                this.engine = null;
                this.wbk = null;
                await this.container.Resolve<IDispatcherThreadService>().InvokeAsync(exportMethod);
            }
            catch (Exception)
            {
                // Failures caught here are reported with a generic translated error message and
                // are not rethrown.
                this.container.Resolve<IDialogWindowManagerService>().ShowMessageBox(
                    Translator.GetString("strProblemExporting"),
                    Translator.GetString("strError"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
            finally
            {
                // Closing runs whether or not the export succeeded; afterwards the engine is
                // released with Marshal.ReleaseComObject and the field is cleared.
                if (this.wbk != null)
                {
                    this.wbk.Close();
                }

                if (this.engine != null)
                {
                    Marshal.ReleaseComObject(this.engine);
                    this.engine = null;
                }
            }
        }

        /// <summary>
        /// Gets the export configuration.
        /// </summary>
        /// <param name="dataTable">The data table.</param>
        /// <returns>An <see cref="IList{ExcelExportColumn}"/> value.</returns>
        protected virtual IList<ExcelExportColumn> GetExportConfiguration(DataTable dataTable)
        {
            // Index starts at 2 and rises by one per column, so columns A, B, C get 2, 3, 4. No
            // column is summarizable, and none merges extra columns.
            var currentIndex = 0;
            IList<ExcelExportColumn> exportCollection = new List<ExcelExportColumn>();
            foreach (DataColumn column in dataTable.Columns)
            {
                if (column != null)
                {
                    exportCollection.Add(new ExcelExportColumn(
                        column.ColumnName,
                        2 + currentIndex,
                        this.GetColumnType(column.DataType),
                        false));
                    currentIndex++;
                }
            }

            return exportCollection;
        }

        /// <summary>
        /// Gets the type of the column.
        /// </summary>
        /// <param name="columnType">Type of the column.</param>
        /// <returns>An <see cref="ExcelExportColumnType"/> value.</returns>
        protected virtual ExcelExportColumnType GetColumnType(Type columnType)
        {
            // DateTime maps to String, matching the text made by ConvertDateTimeToDateOnly. Any
            // type other than int and decimal, including long and double, is also written as text.
            if (columnType == typeof(DateTime))
            {
                return ExcelExportColumnType.String;
            }
            else if (columnType == typeof(int))
            {
                return ExcelExportColumnType.Integer;
            }
            else if (columnType == typeof(decimal))
            {
                return ExcelExportColumnType.Decimal;
            }

            return ExcelExportColumnType.String;
        }

        /// <summary>
        /// Returns true when an existing file cannot be opened for exclusive read/write. A missing
        /// file counts as not in use, and any error, including an access error, counts as in use.
        /// </summary>
        private bool IsFileInUse(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return false;
                }

                using (File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch 
            {
                return true;
            }
        }
    }
}
