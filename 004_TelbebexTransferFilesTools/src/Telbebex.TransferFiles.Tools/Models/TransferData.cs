/*
 * Acts as the single root object for XML and JSON transfer payloads. Each kind of record is a
 * separate array, and a given payload usually fills only one of them. The Accountings and Accounts
 * services serialize through this type and read back only their own array.
 */
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class TransferData
    {

        [JsonProperty("ServiceDocuments")]
        public ServiceDocument[] ServiceDocuments { get; set; }

        [JsonProperty("ServicePartners")]
        public ServicePartner[] ServicePartners { get; set; }

        [JsonProperty("ServiceGoods")]
        public ServiceGood[] ServiceGoods { get; set; }

        /// <summary>
        /// Without these attributes, arrays serialize as a wrapper named after the property with
        /// items named after their type. Here each accounting item is renamed to Accounting
        /// instead.
        /// </summary>
        [XmlArrayItem("Accounting")]
        [JsonProperty("Accountings")]
        public AccountingDTO[] Accountings { get; set; }

        [JsonProperty("Accounts")]
        public AccountDTO[] Accounts { get; set; }
    }
}
