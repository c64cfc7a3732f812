using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using Telbebex.Framework.Configuration.Common;
using Telbebex.Framework.Core.Common;
using Telbebex.Framework.Core.Helpers;

namespace Telbebex.Framework.RTDServer
{
    public class Configuration
    {
        #region Fields
        private string configFilePath;
        private string configFileName;
        private List<LocalConfiguration> localConfigurations = new List<LocalConfiguration>();
        #endregion Fields

        #region Properties
        public string ConfigFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), configFilePath + configFileName);
            }
        }

        public string ApplicationConnectionString
        {
            get
            {
                return "Data Source=" + this.GetLocalConfiguration(ConfigurationKeyBase.Server)?.ToString()
                    + ";Initial Catalog=" + this.GetLocalConfiguration(ConfigurationKeyBase.Catalog)?.ToString()
                    + ";Persist Security Info=True;User ID=" + this.GetLocalConfiguration(ConfigurationKeyBase.UserName)?.ToString()
                    + ";Password=" + Cryptography.Decrypt((string)this.GetLocalConfiguration(ConfigurationKeyBase.Password))
                    + ";MultipleActiveResultSets=true;";
            }
        }
        #endregion Properties

        public Configuration(string configPath, string configName)
        {
            configFilePath = configPath;
            configFileName = configName;

            LoadLocalConfigurations();
        }

        private void LoadLocalConfigurations()
        {
            StreamReader sr = null;
            XmlSerializer serializer = new XmlSerializer(typeof(List<LocalConfiguration>));

            try
            {
                if (File.Exists(ConfigFilePath))
                {
                    sr = new StreamReader(this.ConfigFilePath);
                    this.localConfigurations = (List<LocalConfiguration>)serializer.Deserialize(sr);
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        public object GetLocalConfiguration(String key)
        {
            var localConfiguration = this.localConfigurations.Where(lc => lc.Key == key).SingleOrDefault();
            if (localConfiguration == null)
            {
                return null;
            }
            return localConfiguration.Value;
        }
    }
}
