/*
 * Maps one bank transaction from camelCase JSON, with nested objects for the accounts, amount,
 * exchange rate and category. Dates are kept as the raw strings received. BookingDateNullable and
 * ValueDateNullable parse them again on every read and return null, instead of throwing, when a
 * string is empty or cannot be parsed.
 */
using Newtonsoft.Json;
using System;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class TransactionDTO
    {
        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
        [JsonProperty("bookingDate")]
        public string BookingDate { get; set; }
        /// <summary>
        /// Has no JsonProperty attribute, but Newtonsoft still writes public getters when
        /// serializing; having no setter, it is skipped when reading.
        /// </summary>
        public DateTime? BookingDateNullable
        {
            get
            {
                // TryParse uses the current culture, so a string such as 03/04/2024 can yield
                // different dates on differently configured machines.
                if(string.IsNullOrEmpty(BookingDate) || !DateTime.TryParse(BookingDate, out DateTime result))
                    return null;

                return result;
            }
        }
        [JsonProperty("creditorAccount")]
        public CreditorAccountDTO CreditorAccount { get; set; }
        [JsonProperty("creditorName")]
        public string CreditorName { get; set; }
        [JsonProperty("debtorAccount")]
        public DebtorAccountDTO DebtorAccount { get; set; }
        [JsonProperty("debtorName")]
        public string DebtorName { get; set; }
        [JsonProperty("entryReference")]
        public string EntryReference { get; set; }
        [JsonProperty("remittanceInformationUnstructured")]
        public string RemittanceInformationUnstructured { get; set; }
        [JsonProperty("transactionAmount")]
        public TransactionAmountDTO TransactionAmount { get; set; }
        [JsonProperty("exchangeRate")]
        public ExchangeRateDTO ExchangeRate { get; set; }
        [JsonProperty("valueDate")]
        public string ValueDate { get; set; }
        public DateTime? ValueDateNullable
        {
            get
            {
                if (string.IsNullOrEmpty(ValueDate) || !DateTime.TryParse(ValueDate, out DateTime result))
                    return null;

                return result;
            }
        }
        [JsonProperty("creditDebitIndicator")]
        public string CreditDebitIndicator { get; set; }
        [JsonProperty("category")]
        public CategoryDTO Category { get; set; }
    }
}
