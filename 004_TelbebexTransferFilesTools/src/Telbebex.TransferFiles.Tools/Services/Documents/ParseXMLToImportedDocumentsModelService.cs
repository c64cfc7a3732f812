/*
 * Converts in both directions between XML text and the TransferData model using XmlSerializer.
 * DeserializeObject reads a whole XML string into a TransferData. SerializeObject wraps a list of
 * ServiceDocument into a new TransferData and writes it out as XML text.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Documents;

namespace Telbebex.TransferFiles.Tools.Services.Documents
{
    internal class ParseXMLToImportedDocumentsModelService
    {
        /// <summary>
        /// Десериализация
        /// </summary>
        /// <param name="xml">xml, който ще бъде десериализиран</param>
        /// <returns></returns>
        public TransferData DeserializeObject(string xml)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(TransferData));

            StringReader stringReader = new StringReader(xml);

            return (TransferData)xmlSerializer.Deserialize(stringReader);
        }

        /// <summary>
        /// Сериализация
        /// </summary>
        /// <param name="documents">документи, които да се сериализират</param>
        /// <returns></returns>
        public string SerializeObject(List<ServiceDocument> documents)
        {
            // Only ServiceDocuments is set, so other TransferData members are serialized with
            // their defaults.
            TransferData importedData = new TransferData
            {
                ServiceDocuments = documents.ToArray()
            };

            using (StringWriter stringWriter = new StringWriter())
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(TransferData));
                xmlSerializer.Serialize(stringWriter, importedData);

                // StringWriter reports UTF-16, so the XML declaration in the returned text names
                // utf-16.
                return stringWriter.ToString();
            }
        }
    }
}
