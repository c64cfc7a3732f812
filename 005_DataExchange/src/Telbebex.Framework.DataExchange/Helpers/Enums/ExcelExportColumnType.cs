/*
 * Lists the value kinds that can be assigned to an Excel export column.
 */
namespace Telbebex.Framework.DataExchange.Helpers.Enums
{
    public enum ExcelExportColumnType
    {
        Integer,
        Decimal,
        String,
        DateTime,
        RecordNumber
    }
}
