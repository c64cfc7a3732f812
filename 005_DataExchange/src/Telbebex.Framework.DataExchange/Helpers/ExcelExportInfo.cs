namespace Telbebex.Framework.DataExchange.Helpers
{
    using System.Collections.Generic;

    using Interop.xlsgen;

    /// <summary>
    /// Excel export information.
    /// </summary>
    internal class ExcelExportInfo
    {
        private IEnumerable<IXlsWorksheet> workSheets;

        /// <summary>
        /// Gets or sets the last row number filled by the export.
        /// </summary>
        internal int LastRow { get; set; }

        /// <summary>
        /// Gets or sets the worksheets filled by the export.
        /// </summary>
        internal IEnumerable<IXlsWorksheet> WorkSheets
        {
            get
            {
                // Created on first read so callers can enumerate without a null check; assigning
                // null through the setter makes the next read return a new empty list.
                if (this.workSheets == null)
                {
                    this.workSheets = new List<IXlsWorksheet>();
                }

                return this.workSheets;
            }

            set
            {
                this.workSheets = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are multiple sheets generated for the export.
        /// </summary>
        internal bool IsMultiSheetsExport { get; set; }
    }
}
