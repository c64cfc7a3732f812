namespace Telbebex.Framework.DataExchange.Helpers
{
    using Telbebex.Framework.DataExchange.Helpers.Enums;

    /// <summary>
    /// Defines excel columns.
    /// </summary>
    internal class ExcelExportColumn
    {
        internal ExcelExportColumn()
        {
        }

        internal ExcelExportColumn(string name, int index)
            : this(name, index, default(int), ExcelExportColumnType.String, false)
        {
        }

        internal ExcelExportColumn(string name, int index, ExcelExportColumnType type, bool isSummarizable = false)
            : this(name, index, default(int), type, isSummarizable)
        {
        }

        internal ExcelExportColumn(string name, int index, int nextColumnMerge, ExcelExportColumnType type, bool isSummarizable = false)
        {
            this.Name = name;
            this.Index = index;
            this.NextColumnMerge = nextColumnMerge;
            this.Type = type;
            this.IsSummarizable = isSummarizable;
        }

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        internal string Name { get; set; }

        /// <summary>
        /// Gets or sets the index of the column.
        /// </summary>
        internal int Index { get; set; }

        /// <summary>
        /// Gets or sets the next column merge.
        /// </summary>
        internal int NextColumnMerge { get; set; }

        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        internal ExcelExportColumnType Type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the column is summarizable.
        /// </summary>
        internal bool IsSummarizable { get; set; }

        /// <summary>
        /// Gets or sets the value format of the column.
        /// </summary>
        internal string Format { get; set; }
    }
}
