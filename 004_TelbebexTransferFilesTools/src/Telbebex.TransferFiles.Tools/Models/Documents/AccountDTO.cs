/*
 * Describes one account of a chart of accounts for XML and JSON exchange. Most scalar fields are
 * XML attributes, while category, currency, product, imported good and product accounts are child
 * elements. SubAccounts holds further AccountDTO instances, which forms a tree. Only UploadedBy
 * and AccountType carry explicit JSON names. AccountType is not stored: it is derived on each read
 * from Currency, IsEuro and Product.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class AccountDTO
    {
        [XmlAttribute(AttributeName = "ParentNumber")]
        public string ParentNumber { get; set; }

        /// <summary>
        /// Recursive: each entry is itself an AccountDTO with its own SubAccounts, so the depth of
        /// the tree is set only by the data.
        /// </summary>
        [XmlElement(ElementName = "SubAccounts", IsNullable = true)]
        public List<AccountDTO> SubAccounts { get; set; }

        [XmlAttribute(AttributeName = "AccountCategoryNumber")]
        public string AccountCategoryNumber { get; set; }

        [XmlElement(ElementName = "AccountCategory")]
        public AccountCategoryDTO AccountCategory { get; set; }

        [XmlAttribute(AttributeName = "ConcludeAccountCategory")]
        public string ConcludeAccountCategory { get; set; }

        [XmlAttribute(AttributeName = "ConcludeAccountNumber")]
        public string ConcludeAccountNumber { get; set; }

        [XmlElement(ElementName = "ImportedGood")]
        public ServiceGood ImportedGood { get; set; }

        [XmlElement(ElementName = "Currency")]
        public CurrencyDTO Currency { get; set; }

        [XmlAttribute(AttributeName = "Level")]
        public string Level { get; set; }

        [XmlAttribute(AttributeName = "Number")]
        public string Number { get; set; }

        [XmlAttribute(AttributeName = "Description")]
        public string Description { get; set; }

        [XmlAttribute(AttributeName = "EnglishDescription")]
        public string EnglishDescription { get; set; }

        [XmlElement(ElementName = "Product", IsNullable = true)]
        public ProductDTO Product { get; set; }

        [XmlElement(ElementName = "ProductAccounts", IsNullable = true)]
        public List<ProductAccountDTO> ProductAccounts { get; set; }

        /// <summary>
        /// Nullable, so a missing IsActive element stays distinct from an explicit false. IsHidden
        /// and IsEuro are plain bools and default to false.
        /// </summary>
        [XmlElement(ElementName = "IsActive")]
        public bool? IsActive { get; set; }

        [XmlAttribute(AttributeName = "IsHidden")]
        public bool IsHidden { get; set; }

        [XmlAttribute(AttributeName = "IsEuro")]
        public bool IsEuro { get; set; }

        [XmlAttribute]
        [JsonProperty("UploadedBy")]
        public string UploadedBy { get; set; }

        /// <summary>
        /// Has only a getter, so its value always comes from the other fields and cannot be
        /// assigned.
        /// </summary>
        [XmlAttribute]
        [JsonProperty("AccountTypeEnum")]
        public AccountTypeEnum AccountType
        {
            get
            {
                // A currency other than the account's home currency (EUR when IsEuro is set,
                // otherwise BGN) takes priority over everything else. For example, ISOCode USD
                // gives Currency even when Product is set, while ISOCode EUR with IsEuro true
                // falls through to the Product check. The string comparison is ordinal and
                // case-sensitive, so "eur" counts as foreign.
                if (Currency != null && Currency.ISOCode != (IsEuro ? "EUR" : "BGN"))
                    return AccountTypeEnum.Currency;
                else if (Product != null)
                    return AccountTypeEnum.Material;

                // Reached when there is no currency, or it matches the home currency, and there is
                // no product.
                return AccountTypeEnum.Standard;
            }
        }
    }
}
