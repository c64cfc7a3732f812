namespace Telbebex.Framework.DataExchange
{
    using Unity;
    using Microsoft.Practices.Composite.Modularity;

    /// <summary>
    /// Represents a data exchange module base.
    /// </summary>
    public class DataExchangeModuleBase : IModule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataExchangeModuleBase"/> class.
        /// </summary>
        /// <param name="container">An instance of <see cref="IUnityContainer"/> used to resolve services.</param>
        protected DataExchangeModuleBase(IUnityContainer container)
        {
            this.Container = container;
        }

        /// <summary>
        /// Gets the unity container.
        /// </summary>
        protected IUnityContainer Container { get; private set; }

        /// <summary>
        /// Initializes the module.
        /// </summary>
        public virtual void Initialize()
        {
            this.RegisterServices();
        }

        private void RegisterServices()
        {
            this.Container.RegisterType<Framework.Core.Interfaces.Services.IExcelExportService, Services.ExcelExportService>();
        }
    }
}
