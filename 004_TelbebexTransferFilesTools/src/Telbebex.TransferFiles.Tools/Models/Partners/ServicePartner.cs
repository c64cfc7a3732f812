/*
 * Describes one business partner for transfer, in a form that can be written both as XML and as
 * JSON. Single values become XML attributes of the partner element. The address, bank account,
 * account and company account collections become child lists, each wrapped in its own element. The
 * JSON names are set explicitly, so they do not always match the property names.
 */
using Telbebex.TransferFiles.Tools.Models.Documents;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Partners
{
    /// <summary>
    /// The XML type is anonymous, so the element name comes from the containing member rather than
    /// from this class name.
    /// </summary>
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class ServicePartner
    {
        [XmlAttribute]
        [JsonProperty("Id")]
        public string Id { get; set; }

        /// <summary>
        /// In XML the items sit under an Addresses wrapper, one Address element each, while JSON
        /// uses the key Addresses. Null entries are left out rather than written as nil elements.
        /// </summary>
        [XmlArray("Addresses")]
        [XmlArrayItem("Address", IsNullable = false)]
        [JsonProperty("Addresses")]
        public AddressDTO[] Address { get; set; }

        [XmlArray("BankAccounts")]
        [XmlArrayItem("BankAccount", IsNullable = false)]
        [JsonProperty("BankAccounts")]
        public BankAccountDTO[] BankAccounts { get; set; }

        [XmlAttribute]
        [JsonProperty("Name")] 
        public string Name { get; set; }

        [XmlAttribute]
        [JsonProperty("NameEnglish")]
        public string NameEnglish { get; set; }

        [XmlAttribute]
        [JsonProperty("ContactNameEnglish")]
        public string ContactNameEnglish { get; set; }

        [XmlAttribute]
        [JsonProperty("UploadedBy")]
        public string UploadedBy { get; set; }

        /// <summary>
        /// An array marked as an attribute is written by XmlSerializer as one attribute holding the
        /// values separated by spaces. A value that itself contains a space is therefore split into
        /// several values when read back.
        /// </summary>
        [XmlAttribute]
        [JsonProperty("DownloadedBy")]
        public string[] DownloadedBy { get; set; }

        [XmlAttribute]
        [JsonProperty("ContactName")]
        public string ContactName { get; set; }

        [XmlAttribute]
        [JsonProperty("Email")]
        public string Email { get; set; }

        [XmlAttribute]
        [JsonProperty("Phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Kept as text, so no numeric parsing or range check happens on either read or write.
        /// </summary>
        [XmlAttribute]
        [JsonProperty("DueDays")]
        public string DueDays { get; set; }

        [XmlAttribute]
        [JsonProperty("Code")]
        public string Code { get; set; }

        [XmlAttribute]
        [JsonProperty("PersonInCharge")]
        public string PersonInCharge { get; set; }

        [XmlAttribute]
        [JsonProperty("ProductIdentifier")]
        public string ProductIdentifier { get; set; }

        [XmlAttribute]
        [JsonProperty("EIK")]
        public string EIK { get; set; }

        [XmlAttribute]
        [JsonProperty("Bulstat")]
        public string Bulstat { get; set; }

        [XmlAttribute]
        [JsonProperty("VatNumber")]
        public string VatNumber { get; set; }

        /// <summary>
        /// The XML wrapper is Accounts but the JSON key is Account, so the two formats use
        /// different names for this list.
        /// </summary>
        [XmlArray("Accounts")]
        [XmlArrayItem("Account", IsNullable = false)]
        [JsonProperty("Account")]
        public AccountDTO[] Accounts { get; set; }

        [XmlArray("CompanyAccounts")]
        [XmlArrayItem("CompanyAccount", IsNullable = false)]
        [JsonProperty("CompanyAccounts")]
        public CompanyAccountDTO[] CompanyAccount { get; set; }
    }
}
