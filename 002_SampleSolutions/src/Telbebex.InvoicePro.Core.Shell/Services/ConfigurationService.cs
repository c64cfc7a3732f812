namespace Telbebex.InvoicePro.Core.Shell.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Xml.Serialization;
    using Telbebex.Framework.Configuration.Common;
    using Telbebex.Framework.Core.Common;
    using Telbebex.Framework.Core.Interfaces.Model;
    using Telbebex.Framework.Core.Interfaces.Services;
    using Telbebex.Framework.RTDServer;

    /// <summary>
    /// The local configuration (a serialized list of <see cref="LocalConfiguration"/> in the product's persistence folder)
    /// and the product's database that it names.
    /// </summary>
    public class ConfigurationService : IConfigurationServiceBase
    {
        private const string FileName = "LocalConfiguration.xml";

        private readonly XmlSerializer serializer = new XmlSerializer(typeof(List<LocalConfiguration>));

        private readonly string folder;

        public ConfigurationService(string folder)
        {
            this.folder = folder;
        }

        private string FilePath
        {
            get { return Path.Combine(this.folder, FileName); }
        }

        public ICompany GetActiveCompany()
        {
            Database database = this.OpenDatabase();
            if (database == null)
            {
                return null;
            }

            return new Company
            {
                CompanyName = Convert.ToString(database.ExecuteSingle("SELECT CompanyName FROM Company")),
                Version = Convert.ToString(database.ExecuteSingle("SELECT Version FROM Company"))
            };
        }

        public object GetLocalConfiguration(string key)
        {
            return this.Load().SingleOrDefault(lc => lc.Key == key)?.Value;
        }

        public void SetLocalConfiguration(string key, object value)
        {
            List<LocalConfiguration> localConfigurations = this.Load();
            localConfigurations.RemoveAll(lc => lc.Key == key);
            localConfigurations.Add(new LocalConfiguration { Key = key, Value = value });

            Directory.CreateDirectory(this.folder);
            using (StreamWriter writer = new StreamWriter(this.FilePath))
            {
                this.serializer.Serialize(writer, localConfigurations);
            }
        }

        /// <summary>
        /// Merges the dictionary Skin.xaml of the skin assembly (Telbebex.InvoicePro.Skins.&lt;Skin&gt;) into the application's resources.
        /// </summary>
        public void LoadApplicationSkinFromSettings()
        {
            string skin = this.GetLocalConfiguration(ConfigurationKeyBase.Skin) as string;
            if (!string.IsNullOrEmpty(skin))
            {
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri("pack://application:,,,/Telbebex.InvoicePro.Skins." + skin + ";component/Skin.xaml")
                });
            }
        }

        /// <summary>
        /// Gets the product's database, connected as the RTD server connects; null when the configuration names no server.
        /// </summary>
        internal Database OpenDatabase()
        {
            if (!File.Exists(this.FilePath))
            {
                return null;
            }

            var configuration = new Telbebex.Framework.RTDServer.Configuration(this.folder + Path.DirectorySeparatorChar, FileName);
            return configuration.GetLocalConfiguration(ConfigurationKeyBase.Server) == null ? null : new Database(configuration.ApplicationConnectionString);
        }

        private List<LocalConfiguration> Load()
        {
            if (!File.Exists(this.FilePath))
            {
                return new List<LocalConfiguration>();
            }

            using (StreamReader reader = new StreamReader(this.FilePath))
            {
                return (List<LocalConfiguration>)this.serializer.Deserialize(reader);
            }
        }

        private class Company : ICompany
        {
            public string CompanyName { get; set; }

            public string Version { get; set; }
        }
    }
}
