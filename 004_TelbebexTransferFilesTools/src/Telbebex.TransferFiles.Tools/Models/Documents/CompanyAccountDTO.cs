/*
 * Wraps one company account number. It is written as the AccountNumber XML attribute or JSON key
 * and kept as text.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType=true)]
    public class CompanyAccountDTO
    {
        [XmlAttribute]
        [JsonProperty("AccountNumber")]
        public string AccountNumber { get; set; }
    }
}
