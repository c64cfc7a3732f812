/*
 * Carries an account category's type identifier, code and description. Each is written as an XML
 * attribute and as a JSON property under the same name, so both formats use identical keys.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class AccountCategoryDTO
    {
        [XmlAttribute(AttributeName = "TypeIdentifier")]
        [JsonProperty("TypeIdentifier")]
        public string TypeIdentifier { get; set; }

        [XmlAttribute(AttributeName = "Code")]
        [JsonProperty("Code")]
        public string Code { get; set; }

        [XmlAttribute(AttributeName = "Description")]
        [JsonProperty("Description")]
        public string Description { get; set; }
    }
}
