/*
 * Lists the export formats, with Pdf = 1 and Excel = 2.
 */
namespace Telbebex.Framework.DataExchange.Helpers.Enums
{
    public enum ExportType
    {
        Pdf = 1,
        Excel    
    }
}
