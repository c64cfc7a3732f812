namespace Telbebex.Framework.Core.Models
{
    /// <summary>
    /// A help link that depends on the active page.
    /// </summary>
    public class DynamicUrlDTO
    {
    }
}
