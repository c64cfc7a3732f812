/*
 * An exchange rate between two currencies. Both rates and the date are kept as the strings
 * received, and no numeric parsing happens here.
 */
using Newtonsoft.Json;
using System;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class ExchangeRateDTO
    {
        [JsonProperty("currencyFrom")]
        public string CurrencyFrom { get; set; }
        [JsonProperty("rateFrom")]
        public string RateFrom { get; set; }
        [JsonProperty("currencyTo")]
        public string CurrencyTo { get; set; }
        [JsonProperty("rateTo")]
        public string RateTo { get; set; }
        [JsonProperty("rateDate")]
        public string RateDate { get; set; }
        /// <summary>
        /// Null when RateDate is null, empty or unparsable; parsing follows the current culture.
        /// </summary>
        public DateTime? RateDateNullable
        {
            get
            {
                if (string.IsNullOrEmpty(RateDate) || !DateTime.TryParse(RateDate, out DateTime result))
                    return null;

                return result;
            }
        }
    }
}
