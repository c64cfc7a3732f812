namespace Telbebex.InvoicePro.Core.Shell
{
    using Telbebex.Framework.DataExchange;
    using Unity;

    /// <summary>
    /// The product's Excel export module, listed in the application's configuration file.
    /// </summary>
    public class DataExchangeModule : DataExchangeModuleBase
    {
        public DataExchangeModule(IUnityContainer container)
            : base(container)
        {
        }
    }
}
