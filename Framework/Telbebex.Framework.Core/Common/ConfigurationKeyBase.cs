namespace Telbebex.Framework.Core.Common
{
    /// <summary>
    /// The keys of the local configuration.
    /// </summary>
    public class ConfigurationKeyBase
    {
        public const string Server = "Server";
        public const string Catalog = "Catalog";
        public const string UserName = "UserName";
        public const string Password = "Password";
        public const string IsCheckForUpdate = "IsCheckForUpdate";
        public const string LastCheckForUpdateDate = "LastCheckForUpdateDate";
        public const string Skin = "Skin";
        public const string IsNewThemePrompted = "IsNewThemePrompted";
    }
}
