/*
 * Converts partner data to and from XML. It wraps the data in a TransferData root and runs
 * XmlSerializer over in-memory string readers and writers, so callers pass and receive XML text
 * rather than streams.
 */
using Telbebex.TransferFiles.Tools.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Telbebex.TransferFiles.Tools.Models.Partners;

namespace Telbebex.TransferFiles.Tools.Services.Partners
{
    internal class ParseXMLToImportedPartnersModelService
    {
        public TransferData DeserializeObject(string xml)
        {
            XmlSerializer serializer = new (typeof(TransferData));
            StringReader reader = new(xml);
            return (TransferData)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Copies the list into the root's array before serializing, so the XML holds one element
        /// per list entry.
        /// </summary>
        public string SerializeObject(List<ServicePartner> partners)
        {
            var transferData = new TransferData { ServicePartners = partners.ToArray() };
            using StringWriter sw = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(TransferData));
            serializer.Serialize(sw, transferData);
            return sw.ToString();
        }

    }
}
