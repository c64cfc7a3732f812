/*
 * Pairs an AccountDTO with a ProductDTO as child elements. AccountType is an int written under the
 * XML attribute name AccountTypeEnum.
 */
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    public class ProductAccountDTO
    {
        [XmlElement(ElementName = "Account")]
        public AccountDTO Account { get; set; }
        [XmlElement(ElementName = "Product")]
        public ProductDTO Product { get; set; }
        [XmlAttribute(AttributeName = "AccountTypeEnum")]
        public int AccountType { get; set; }
    }
}
