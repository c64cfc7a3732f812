using System.Globalization;
using System.Resources;

namespace Telbebex.Framework.Translation
{
    /// <summary>
    /// Translates the product's strings: looks them up in the product's resources for the translator's culture.
    /// </summary>
    public class Translator
    {
        private static readonly Translator current = new Translator();

        public static Translator Current
        {
            get { return current; }
        }

        public string ProductName { get; set; }

        public CultureInfo Culture { get; set; }

        public ResourceManager ProductResourceManager { get; set; }

        /// <summary>
        /// Gets the translation of the key, or the key itself when the resources have none.
        /// </summary>
        public static string GetString(string key)
        {
            ResourceManager resources = current.ProductResourceManager;
            return resources?.GetString(key, current.Culture ?? CultureInfo.CurrentUICulture) ?? key;
        }
    }
}
