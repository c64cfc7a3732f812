namespace Telbebex.Framework.Core.Common
{
    /// <summary>
    /// Settings of the running application that hold for all of it.
    /// </summary>
    public static class GlobalConstraints
    {
        /// <summary>
        /// Gets or sets a value indicating whether the SMSS edition runs.
        /// </summary>
        public static bool IsSMSS { get; set; }
    }
}
