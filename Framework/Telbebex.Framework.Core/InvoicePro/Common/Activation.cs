using System;
using Microsoft.Win32;

namespace Telbebex.InvoicePro.Core.Common
{
    /// <summary>
    /// The product's activation data, as the installer writes it to the registry.
    /// </summary>
    public static class Activation
    {
        /// <summary>
        /// Reads the installation's GUID; Guid.Empty when there is none.
        /// </summary>
        public static Guid ReadGUIDFromRegistry()
        {
            object value = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Telbebex\Invoice Pro", "GUID", null);
            Guid guid;
            return value != null && Guid.TryParse(value.ToString(), out guid) ? guid : Guid.Empty;
        }
    }
}
