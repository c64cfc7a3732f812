/*
 * Converts between goods XML and the TransferData wrapper. Unlike Goods.Deserialize, it returns
 * the whole wrapper, so ServiceGoods may be null.
 */
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Documents;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;


namespace Telbebex.TransferFiles.Tools.Services.Goods
{

    class ParseXMLToImportedGoodsModelService
    {
        public TransferData DeserializeObject(string xml)
        {
            XmlSerializer formatter = new XmlSerializer(typeof(TransferData));
            StringReader reader = new StringReader(xml);
            return (TransferData)formatter.Deserialize(reader);
        }

        public string SerializeObject(List<ServiceGood> goods)
        {
            TransferData transferData = new TransferData() { ServiceGoods = goods.ToArray()};
            using (StringWriter writer = new StringWriter())
            {
                XmlSerializer formatter = new XmlSerializer(typeof(TransferData));
                formatter.Serialize(writer, transferData);
                // StringWriter reports UTF-16 as its encoding, so the XML declaration in this
                // string names utf-16 rather than the utf-8 that Goods.Serialize writes.
                return writer.ToString();
            }
        }
    }
}
