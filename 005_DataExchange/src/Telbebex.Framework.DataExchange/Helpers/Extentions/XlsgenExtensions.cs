/*
 * Writes DataTable contents into an xlsgen worksheet. FillTable is the entry point and picks a
 * single-sheet or a multi-sheet writer, depending on whether the rows fit under the 65536-row
 * limit in MAXXLS2003ROWCOUNT. Both writers put column titles one row above fromRow and place each
 * ExcelExportColumn at Index + fromColumn - 1. They send each cell through
 * MergeCellsInARowWithValue or WriteRowData, which merge NextColumnMerge extra columns and pick a
 * typed setter for float, number, date, formula or text. Summarizable columns get a total below
 * the data: a SUM formula on one sheet, or a total summed in code when rows span sheets. The
 * returned info lists the sheets used and LastRow, the row just below the data, where any total is
 * also written.
 */
namespace Telbebex.Framework.DataExchange.Helpers.Extentions
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq;

    using Telbebex.Framework.Translation;
    using Telbebex.Framework.DataExchange.Helpers.Enums;

    using Interop.xlsgen;

    /// <summary>
    /// Provides extensions for filling Excel.
    /// </summary>
    internal static class XlsgenExtensions
    {
        /// <summary>
        /// Highest row a sheet may receive; once fromRow plus the row count passes it, FillTable
        /// switches to the multi-sheet writer, and that writer moves to a new sheet.
        /// </summary>
        private const int MAXXLS2003ROWCOUNT = 65536;
        /// <summary>
        /// Number format given to every DateTime column before writing. It is stored in
        /// column.Format, so the caller's column objects keep this format after the call.
        /// </summary>
        private const string DATETIMEFORMAT = "DD/MM/YYYY";

        /// <summary>
        /// Fill Excel with given <see cref="DataTable"/>.
        /// </summary>
        /// <param name="sheet">The export sheet.</param>
        /// <param name="dataTable">The data table with data to export.</param>
        /// <param name="fromRow">From row number.</param>
        /// <param name="fromColumn">From column number.</param>
        /// <param name="formatedColumns">The formatted column info.</param>
        /// <param name="reuseStyle">Whether to reuse the current cell style or a new one has to be generated.</param>
        /// <returns>A <see cref="ExcelExportInfo"/> value.</returns>
        internal static ExcelExportInfo FillTable(this IXlsWorksheet sheet, DataTable dataTable, int fromRow, int fromColumn, IList<ExcelExportColumn> formatedColumns, bool reuseStyle = false)
        {
            // An empty table writes nothing, not even titles, and returns an info with an empty
            // sheet list and LastRow 0.
            if (dataTable.Rows.Count <= 0)
            {
                return new ExcelExportInfo();
            }

            // The last data row is fromRow + count - 1. With fromRow 2, 65535 rows end at 65536
            // and fit, while 65536 rows would end at 65537 and go to the multi-sheet writer.
            return dataTable.Rows.Count + fromRow - 1 <= MAXXLS2003ROWCOUNT
                        ? FillTableInSingleSheet(sheet, dataTable, fromRow, fromColumn, formatedColumns, reuseStyle)
                        : FillTableInMultipleSheets(sheet, dataTable, fromRow, fromColumn, formatedColumns, reuseStyle);
        }

        /// <summary>
        /// Writes row by row, unlike the single-sheet writer, which goes column by column, so it
        /// can start a new sheet as soon as the row counter passes the limit.
        /// </summary>
        private static ExcelExportInfo FillTableInMultipleSheets(this IXlsWorksheet sheet, DataTable dataTable, int fromRow, int fromColumn, IList<ExcelExportColumn> formatedColumns, bool reuseStyle = false)
        {
            var result = new ExcelExportInfo();
            if (dataTable.Rows.Count <= 0)
            {
                return result;
            }

            // Extra sheets are named from the first sheet's name plus a counter, e.g. "Sheet1 1",
            // then "Sheet1 2".
            var sheetName = sheet.Name;
            var currentRow = fromRow;
            IList<IXlsWorksheet> sheets = new List<IXlsWorksheet> { sheet };
            // Running totals per summarizable column, keyed by the column object itself. They are
            // summed in code because the rows span several sheets, so one SUM formula over a
            // single range could not cover them.
            Dictionary<ExcelExportColumn, decimal> summerizableColumnsAndTotals = new Dictionary<ExcelExportColumn, decimal>();
            // One style per target column for the current sheet. It is built on the first row that
            // needs it and reapplied before every later cell in that column.
            IDictionary<int, IXlsStyle> columnStyles = new Dictionary<int, IXlsStyle>();
            var sheetCounter = 1;
            foreach (var column in formatedColumns)
            {
                if (column.Type == ExcelExportColumnType.DateTime)
                {
                    column.Format = DATETIMEFORMAT;
                }

                // Titles go to row fromRow - 1 of the first sheet only; sheets added later get no
                // title row.
                SetColumnTitle(sheet, fromRow, fromColumn, column);
            }

            foreach (DataRow row in dataTable.Rows)
            {
                // After row 65536 has been written, the next data row starts a new sheet inserted
                // after the current one, and writing restarts at row 1.
                if (currentRow > MAXXLS2003ROWCOUNT)
                {
                    sheet = sheet.AddWorksheetAfter(sheetName + " " + sheetCounter);
                    sheets.Add(sheet);
                    // The cached styles belong to the previous sheet, so they are dropped and
                    // rebuilt on the new one.
                    columnStyles.Clear();
                    sheetCounter++;
                    currentRow = 1;
                }

                foreach (var column in formatedColumns)
                {
                    // Index counts from 1 relative to fromColumn: Index 2 with fromColumn 2 lands
                    // in column 3.
                    var currentColumn = column.Index + fromColumn - 1;
                    if (!reuseStyle)
                    {
                        if (!columnStyles.ContainsKey(currentColumn))
                        {
                            IXlsStyle style;
                            // Without a format, the style already at the target cell is taken
                            // over; with a format, a new style carrying it is made.
                            if (string.IsNullOrEmpty(column.Format))
                            {
                                style = sheet.get_StyleFromLocation(currentRow, currentColumn);
                            }
                            else
                            {
                                style = sheet.NewStyle();
                                style.Format = column.Format;
                            }

                            columnStyles.Add(currentColumn, style);
                        }

                        columnStyles[currentColumn].Apply();
                    }

                    // Record numbers count from the sheet's first data row: fromRow on the first
                    // sheet, row 1 on added sheets, so numbering restarts at 1 on each new sheet.
                    WriteRowData(column, currentColumn, row, ref currentRow, sheet, sheetCounter > 1 ? 1 : fromRow);
                    // Totals accumulate over every row of every sheet.
                    AddSummaryColumnData(column, row, summerizableColumnsAndTotals);
                }

                // After the loop, currentRow is one past the last data row; that row receives the
                // totals and is returned as LastRow.
                currentRow++;
            }

            // Totals are written only on the last sheet, in the row below its final data row.
            SummerizeColumns(sheets, summerizableColumnsAndTotals, fromColumn, currentRow);

            result.WorkSheets = sheets;
            result.LastRow = currentRow;
            result.IsMultiSheetsExport = true;
            return result;
        }

        /// <summary>
        /// Adds the cell's value to the column's total when its text parses as a decimal in the
        /// current culture. DBNull gives empty text and is skipped, like any other non-numeric
        /// value, so a column with no parsable value gets no entry and no total.
        /// </summary>
        private static void AddSummaryColumnData(ExcelExportColumn column, DataRow row, Dictionary<ExcelExportColumn, decimal> summerizableColumnsAndTotals)
        {
            if (!column.IsSummarizable)
            {
                return;
            }

            object columnValue = row[column.Name];
            decimal decimalValue;

            if (!decimal.TryParse(columnValue.ToString(), out decimalValue))
            {
                return;
            }

            if (summerizableColumnsAndTotals.ContainsKey(column))
            {
                summerizableColumnsAndTotals[column] += decimalValue;
            }
            else
            {
                summerizableColumnsAndTotals.Add(column, decimalValue);
            }
        }

        /// <summary>
        /// Writes each accumulated total as a float into the column's position on the last sheet at
        /// lastRow. Entries come only from AddSummaryColumnData, which adds summarizable columns
        /// only.
        /// </summary>
        private static void SummerizeColumns(IList<IXlsWorksheet> sheets, Dictionary<ExcelExportColumn, decimal> summarizableColumns, int fromColumn, int lastRow)
        {
            foreach (var item in summarizableColumns)
            {
                if (!item.Key.IsSummarizable)
                {
                    return;
                }

                var currentColumn = item.Key.Index + fromColumn - 1;
                var currentSheet = sheets.LastOrDefault();
                SetObjectAsDouble(currentSheet, lastRow, currentColumn, item.Value);
            }
        }

        /// <summary>
        /// Writes the table one column at a time: for each column it sets a style, writes the
        /// title, then every row from top to bottom, and finally an optional total. currentRow is
        /// reset to fromRow for each column, so after the loop it holds the last column's end row.
        /// </summary>
        private static ExcelExportInfo FillTableInSingleSheet(this IXlsWorksheet sheet, DataTable dataTable, int fromRow, int fromColumn, IList<ExcelExportColumn> formatedColumns, bool reuseStyle = false)
        {
            var currentRow = 0;

            if (dataTable.Rows.Count > 0)
            {
                currentRow = fromRow;
                foreach (var column in formatedColumns)
                {
                    if (column.Type == ExcelExportColumnType.DateTime)
                    {
                        column.Format = DATETIMEFORMAT;
                    }

                    currentRow = fromRow;
                    var currentColumn = column.Index + fromColumn - 1;
                    // Each column gets a freshly made style with text wrapping, carrying
                    // column.Format when one is set. Apply is called before that column's title
                    // and cells are written.
                    if (!reuseStyle)
                    {
                        if (string.IsNullOrEmpty(column.Format))
                        {
                            var style = sheet.NewStyle();
                            style.Alignment.Wrap = 1;
                            style.Apply();
                        }
                        else
                        {
                            var style = sheet.NewStyle();
                            style.Format = column.Format;
                            style.Alignment.Wrap = 1;
                            style.Apply();
                        }
                    }

                    SetColumnTitle(sheet, fromRow, fromColumn, column);

                    foreach (DataRow row in dataTable.Rows)
                    {
                        // Rows past 65536 are dropped for this column.
                        if (currentRow > MAXXLS2003ROWCOUNT)
                        {
                            break;
                        }

                        // The record number comes from the position: with fromRow 2, the row at
                        // currentRow 5 gets 4.
                        if (column.Type == ExcelExportColumnType.RecordNumber)
                        {
                            sheet[currentRow, currentColumn] = (currentRow - fromRow + 1).ToString();
                            currentRow++;
                            continue;
                        }

                        // Values are looked up by column name, so Name must match a DataTable
                        // column. A type outside the four cases leaves the cell empty, but the row
                        // still advances.
                        var obj = row[column.Name];
                        switch (column.Type)
                        {
                            case ExcelExportColumnType.Integer:
                                MergeCellsInARowWithValue(sheet, currentRow, currentColumn, currentColumn + column.NextColumnMerge, obj, typeof(int));
                                break;
                            case ExcelExportColumnType.Decimal:
                                MergeCellsInARowWithValue(sheet, currentRow, currentColumn, currentColumn + column.NextColumnMerge, obj, typeof(double));
                                break;
                            case ExcelExportColumnType.String:
                                MergeCellsInARowWithValue(sheet, currentRow, currentColumn, currentColumn + column.NextColumnMerge, obj, typeof(string));
                                break;
                            case ExcelExportColumnType.DateTime:
                                MergeCellsInARowWithValue(sheet, currentRow, currentColumn, currentColumn + column.NextColumnMerge, obj, typeof(DateTime));
                                break;
                            default:
                                break;
                        }

                        currentRow++;
                    }

                    if (column.IsSummarizable)
                    {
                        // The range spans the first to the last data row, across any merged
                        // columns. With fromRow 2, 10 rows, column 3 and no merge, it covers rows
                        // 2 to 11 of column 3, and the formula is written at row 12.
                        var areaToRange = sheet.get_AreaToRangeAXAX(fromRow, currentColumn, currentRow - 1, currentColumn + column.NextColumnMerge);
                        // Passed as a string starting with "=", so MergeCellsInARowWithValue
                        // stores it as a formula rather than as text.
                        MergeCellsInARowWithValue(sheet, currentRow, currentColumn, currentColumn + column.NextColumnMerge, string.Format("=SUM({0})", areaToRange), typeof(string));
                    }
                }
            }
            else
            {
                currentRow = fromRow + 1;
            }

            return new ExcelExportInfo
            {
                WorkSheets = new List<IXlsWorksheet> { sheet },
                LastRow = currentRow,
                IsMultiSheetsExport = false
            };
        }

        /// <summary>
        /// Sets the <see cref="ExcelExportColumn"/> title.
        /// </summary>
        /// <param name="sheet">The export sheet.</param>
        /// <param name="fromRow">From row number.</param>
        /// <param name="fromColumn">From column number.</param>
        /// <param name="column">The data table column.</param>
        private static void SetColumnTitle(this IXlsWorksheet sheet, int fromRow, int fromColumn, ExcelExportColumn column)
        {
            // Titles sit one row above the data. Names starting with "str" are looked up through
            // Translator as keys; other names are written as they are.
            SetObjectAsString(sheet, fromRow - 1, fromColumn + column.Index - 1, column.Name.Length >= 3 && column.Name.Substring(0, 3) == "str" ? Translator.GetString(column.Name) : column.Name);
        }

        /// <summary>
        /// Writes a single cell the same way as the inner loop of the single-sheet writer; the
        /// multi-sheet writer uses it. rowIndex is passed by reference but not changed here,
        /// because the caller advances it.
        /// </summary>
        private static void WriteRowData(ExcelExportColumn column, int columnIndex, DataRow row, ref int rowIndex, IXlsWorksheet sheet, int fromRow)
        {
            if (column.Type == ExcelExportColumnType.RecordNumber)
            {
                // fromRow is the first data row of the current sheet, so the cell in row fromRow
                // gets 1.
                sheet[rowIndex, columnIndex] = (rowIndex - fromRow + 1).ToString();
                return;
            }

            var obj = row[column.Name];
            switch (column.Type)
            {
                case ExcelExportColumnType.Integer:
                    MergeCellsInARowWithValue(sheet, rowIndex, columnIndex, columnIndex + column.NextColumnMerge, obj, typeof(int));
                    break;
                case ExcelExportColumnType.Decimal:
                    MergeCellsInARowWithValue(sheet, rowIndex, columnIndex, columnIndex + column.NextColumnMerge, obj, typeof(double));
                    break;
                case ExcelExportColumnType.String:
                    MergeCellsInARowWithValue(sheet, rowIndex, columnIndex, columnIndex + column.NextColumnMerge, obj, typeof(string));
                    break;
                case ExcelExportColumnType.DateTime:
                    MergeCellsInARowWithValue(sheet, rowIndex, columnIndex, columnIndex + column.NextColumnMerge, obj, typeof(DateTime));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Numbers the rows from fromRowNumber to toRowNumber with 1, 2 and so on. For 3 to 5,
        /// fromRowNumber becomes 2 after the decrement, i runs from 1 to 3, and rows 3, 4 and 5 get
        /// 1, 2 and 3. Nothing is written when fromRowNumber is greater than toRowNumber.
        /// </summary>
        private static void SetRecordCount(this IXlsWorksheet sheet, int columnIndex, int fromRowNumber, int toRowNumber)
        {
            fromRowNumber--;
            if (fromRowNumber > toRowNumber)
            {
                return;
            }

            for (int i = 1; i <= toRowNumber - fromRowNumber; i++)
            {
                sheet[fromRowNumber + i, columnIndex] = i.ToString();
            }
        }

        /// <summary>
        /// Writes a float when the value is a decimal, a double, or text that parses as a double in
        /// the current culture, and returns whether it did. DBNull writes an empty string and
        /// returns false; any other non-numeric value writes nothing and returns false.
        /// </summary>
        private static bool SetObjectAsDouble(this IXlsWorksheet sheet, int rowIndex, int columnIndex, object value)
        {
            double valueAsDouble = 0;
            bool isDouble = false;
            if (value is DBNull)
            {
                SetString(sheet, rowIndex, columnIndex, string.Empty);
            }
            else if (value is decimal)
            {
                // The explicit conversion to double can round a decimal that has more significant
                // digits than a double holds.
                valueAsDouble = (double)(decimal)value;
                isDouble = true;
            }
            else if (value is double)
            {
                valueAsDouble = (double)value;
                isDouble = true;
            }
            else
            {
                isDouble = double.TryParse(value.ToString(), out valueAsDouble);
            }

            if (isDouble)
            {
                sheet.set_Float(rowIndex, columnIndex, valueAsDouble);
            }

            return isDouble;
        }

        /// <summary>
        /// Only real DateTime values become date cells and return true. DBNull and every other
        /// value, including date text, write an empty string and return false.
        /// </summary>
        private static bool SetObjectAsDateTime(this IXlsWorksheet sheet, int rowIndex, int columnIndex, object value)
        {
            bool isDateTime = false;
            if (value is DBNull)
            {
                SetString(sheet, rowIndex, columnIndex, string.Empty);
            }
            else if (value is DateTime)
            {
                // The date reaches set_Date as text; if xlsgen throws, the same text is written as
                // a plain string and false is returned.
                string valueAsDate = ((DateTime)value).ToString("dd/MM/yyy");
                try
                {
                    sheet.set_Date(rowIndex, columnIndex, valueAsDate);
                    isDateTime = true;
                }
                catch (Exception)
                {
                    sheet[rowIndex, columnIndex] = valueAsDate;
                }
            }
            else
            {
                sheet[rowIndex, columnIndex] = string.Empty;
            }

            return isDateTime;
        }

        /// <summary>
        /// Writes value.ToString() as text and returns true; DBNull writes an empty string and
        /// returns false.
        /// </summary>
        private static bool SetObjectAsString(this IXlsWorksheet sheet, int rowIndex, int columnIndex, object value)
        {
            bool isString = false;
            if (value is DBNull)
            {
                SetString(sheet, rowIndex, columnIndex, string.Empty);
            }
            else
            {
                sheet[rowIndex, columnIndex] = value.ToString();
                isString = true;
            }

            return isString;
        }

        private static void SetString(this IXlsWorksheet sheet, int rowIndex, int columnIndex, string value)
        {
            sheet[rowIndex, columnIndex] = value;
        }

        /// <summary>
        /// Works like SetObjectAsDouble but writes an integer through set_Number. It accepts a
        /// boxed int or text that parses as an int.
        /// </summary>
        private static bool SetObjectAsInteger(this IXlsWorksheet sheet, int rowIndex, int columnIndex, object value)
        {
            int valueAsInteger = 0;
            bool isInteger = false;
            if (value is DBNull)
            {
                SetString(sheet, rowIndex, columnIndex, string.Empty);
            }
            else if (value is int)
            {
                valueAsInteger = (int)value;
                isInteger = true;
            }
            else
            {
                isInteger = int.TryParse(value.ToString(), out valueAsInteger);
            }

            if (isInteger)
            {
                sheet.set_Number(rowIndex, columnIndex, valueAsInteger);
            }

            return isInteger;
        }

        /// <summary>
        /// Only a string starting with "=" becomes a formula. Anything else leaves the cell
        /// untouched and returns false, so the caller can fall back to another setter.
        /// </summary>
        private static bool SetObjectAsFormula(this IXlsWorksheet sheet, int rowIndex, int columnIndex, object value)
        {
            bool isFormula = false;

            string valueAsString = value as string;
            if (valueAsString != null && valueAsString.StartsWith("="))
            {
                sheet.set_Formula(rowIndex, columnIndex, valueAsString);
                isFormula = true;
            }

            return isFormula;
        }

        /// <summary>
        /// Tries the typed setters in order and stops at the first that succeeds. The double
        /// attempt accepts any value whose text parses as a number, so numbers end up as floats.
        /// DBNull fails every step and leaves the cell empty.
        /// </summary>
        private static void SetObject(this IXlsWorksheet sheet, int rowIndex, int columnIndex, object value)
        {
            if (SetObjectAsDouble(sheet, rowIndex, columnIndex, value))
            {
                return;
            }

            if (SetObjectAsInteger(sheet, rowIndex, columnIndex, value))
            {
                return;
            }

            if (SetObjectAsDateTime(sheet, rowIndex, columnIndex, value))
            {
                return;
            }

            if (SetObjectAsFormula(sheet, rowIndex, columnIndex, value))
            {
                return;
            }

            /* Set as object*/
            SetObjectAsString(sheet, rowIndex, columnIndex, value);
        }

        /// <summary>
        /// Summarizes a column with the formula(SUM).
        /// </summary>
        /// <param name="sheet">The export sheet.</param>
        /// <param name="formulaRowIndex">The formula row index.</param>
        /// <param name="formulaColumnIndex">The formula column index.</param>
        /// <param name="tableStartRowIndex">The table start row index.</param>
        private static void SetSumColumnFormula(this IXlsWorksheet sheet, int formulaRowIndex, int formulaColumnIndex, int tableStartRowIndex)
        {
            // The sum covers the rows from tableStartRowIndex down to the row just above the
            // formula, in the formula's own column.
            string areaToRange = sheet.get_AreaToRangeAXAX(tableStartRowIndex, formulaColumnIndex, formulaRowIndex - 1, formulaColumnIndex);
            sheet.set_Formula(formulaRowIndex, formulaColumnIndex, string.Format("=SUM({0})", areaToRange));
        }

        /// <summary>
        /// Merges fromColumn to toColumn within one row using an R1C1 range string; row 5, columns
        /// 3 to 4 gives "R5C3:R5C4". Equal columns mean no merge. Errors from the merge are
        /// swallowed, so the value is still written afterwards.
        /// </summary>
        private static void MergeCellsInARow(this IXlsWorksheet sheet, int rowNumber, int fromColumn, int toColumn)
        {
            if (fromColumn == toColumn)
            {
                return;
            }

            try
            {
                sheet.NewRange("R" + rowNumber + "C" + fromColumn + ":" + "R" + rowNumber + "C" + toColumn).NewMergedCells();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Merges first, then writes the value into the leftmost cell of the span with the setter
        /// chosen by type. When type is null or not one of the listed types, SetObject picks the
        /// setter.
        /// </summary>
        private static void MergeCellsInARowWithValue(this IXlsWorksheet sheet, int rowNumber, int fromColumn, int toColumn, object value, Type type = null)
        {
            MergeCellsInARow(sheet, rowNumber, fromColumn, toColumn);
            if (type == typeof(double))
            {
                SetObjectAsDouble(sheet, rowNumber, fromColumn, value);
                return;
            }

            if (type == typeof(int))
            {
                SetObjectAsInteger(sheet, rowNumber, fromColumn, value);
                return;
            }

            if (type == typeof(DateTime))
            {
                SetObjectAsDateTime(sheet, rowNumber, fromColumn, value);
                return;
            }

            if (type == typeof(string))
            {
                // Strings are tried as formulas first, which is how the "=SUM(...)" totals become
                // formulas; other text is written as it is.
                if (!SetObjectAsFormula(sheet, rowNumber, fromColumn, value))
                {
                    SetObjectAsString(sheet, rowNumber, fromColumn, value);
                }
            }
            else
            {
                SetObject(sheet, rowNumber, fromColumn, value);
            }
        }

        /// <summary>
        /// Merges cells down one column from fromRow to toRow; unlike the row merge, failures here
        /// are not caught.
        /// </summary>
        private static void MergeCellInAColumn(this IXlsWorksheet sheet, int columnIndex, int fromRow, int toRow)
        {
            if (fromRow == toRow)
            {
                return;
            }

            sheet.NewRange("R" + fromRow + "C" + columnIndex + ":" + "R" + toRow + "C" + columnIndex).NewMergedCells();
        }

        private static void MergeCellInAColumnWithValue(this IXlsWorksheet sheet, int columnIndex, int fromRow, int toRow, object value)
        {
            MergeCellInAColumn(sheet, columnIndex, fromRow, toRow);
            SetObject(sheet, fromRow, columnIndex, value);
        }

        private static void MergeCells(this IXlsWorksheet sheet, int fromRow, int fromColumn, int toRow, int toColumn)
        {
            sheet.NewRange("R" + fromRow + "C" + fromColumn + ":" + "R" + toRow + "C" + toColumn).NewMergedCells();
        }

        /// <summary>
        /// Merges the whole rectangle and writes the value into its top-left cell through
        /// SetObject.
        /// </summary>
        private static void MergeCellsWithValue(this IXlsWorksheet sheet, int fromRow, int fromColumn, int toRow, int toColumn, object value)
        {
            MergeCells(sheet, fromRow, fromColumn, toRow, toColumn);
            SetObject(sheet, fromRow, fromColumn, value);
        }
    }
}
