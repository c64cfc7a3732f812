// Stands in for Prism 2 (Composite Application Guidance): the Unity bootstrapper and the module catalog read from the application's configuration file.
namespace Microsoft.Practices.Composite.Modularity
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Xml.Linq;

    /// <summary>
    /// A module: initialized once by the bootstrapper.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }

    /// <summary>
    /// The modules that the application loads.
    /// </summary>
    public interface IModuleCatalog
    {
        IEnumerable<Type> Modules { get; }
    }

    /// <summary>
    /// The modules listed in the application's configuration file:
    /// &lt;modules&gt;&lt;module moduleType="Namespace.Type, Assembly" assemblyFile="Assembly.dll" /&gt;&lt;/modules&gt;.
    /// </summary>
    public class ConfigurationModuleCatalog : IModuleCatalog
    {
        public IEnumerable<Type> Modules
        {
            get
            {
                string path = Assembly.GetEntryAssembly().Location + ".config";
                if (!File.Exists(path))
                {
                    yield break;
                }

                foreach (XElement module in XDocument.Load(path).Root.Elements("modules").Elements("module"))
                {
                    string moduleType = (string)module.Attribute("moduleType");
                    string assemblyFile = (string)module.Attribute("assemblyFile");
                    yield return assemblyFile == null
                        ? Type.GetType(moduleType, true)
                        : Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, assemblyFile)).GetType(moduleType.Split(',')[0].Trim(), true);
                }
            }
        }
    }
}

namespace Microsoft.Practices.Composite.UnityExtensions
{
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Modularity;
    using Unity;

    /// <summary>
    /// Starts a composite application on a Unity container.
    /// </summary>
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; private set; }

        /// <summary>
        /// Creates and configures the container (event aggregator, module catalog), creates the shell
        /// and then initializes the catalog's modules, as Prism 2 does.
        /// </summary>
        public void Run()
        {
            this.Container = new UnityContainer();
            this.ConfigureContainer();
            this.CreateShell();

            foreach (var moduleType in this.Container.Resolve<IModuleCatalog>().Modules)
            {
                ((IModule)this.Container.Resolve(moduleType)).Initialize();
            }
        }

        /// <summary>
        /// Registers the event aggregator and the module catalog.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            this.Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            this.Container.RegisterInstance<IModuleCatalog>(this.GetModuleCatalog());
        }

        protected abstract IModuleCatalog GetModuleCatalog();

        /// <summary>
        /// Creates the shell (a WPF DependencyObject in the application).
        /// </summary>
        protected abstract object CreateShell();
    }
}
