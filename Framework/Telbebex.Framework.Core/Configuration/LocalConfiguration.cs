using System;

namespace Telbebex.Framework.Configuration.Common
{
    /// <summary>
    /// One key and its value in the local configuration file (an XML-serialized list of these).
    /// </summary>
    [Serializable]
    public class LocalConfiguration
    {
        public string Key { get; set; }

        public object Value { get; set; }
    }
}
