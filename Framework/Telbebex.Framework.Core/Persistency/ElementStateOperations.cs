using System.IO;
using System.Xml.Linq;

namespace Telbebex.Framework.Core.Persistency
{
    /// <summary>
    /// Keeps the state of the controls, loaded from and saved to an XML stream.
    /// </summary>
    public static class ElementStateOperations
    {
        private static XDocument states = new XDocument(new XElement("ElementStates"));

        /// <summary>
        /// Loads the states; an empty stream (a new file) gives no states.
        /// </summary>
        public static void Load(Stream stream)
        {
            states = stream.Length == 0 ? new XDocument(new XElement("ElementStates")) : XDocument.Load(stream);
        }

        /// <summary>
        /// Saves the states.
        /// </summary>
        public static void Save(Stream stream)
        {
            states.Save(stream);
        }
    }
}
