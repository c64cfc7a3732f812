namespace Telbebex.Framework.Core.Helpers.Extensions
{
    /// <summary>
    /// Date and time helpers of the installation.
    /// </summary>
    public static class DateTimeExtension
    {
        /// <summary>
        /// Gets or sets the installation's identifier (upper-case GUID).
        /// </summary>
        public static string Idus { get; set; }
    }
}
