/*
 * The total of transactions in one category and currency, together with the category's code and
 * name.
 */
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class CategorySumDTO
    {
        [JsonProperty("sum")]
        public decimal Sum { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("categoryName")]
        public string CategoryName { get; set; }
    }
}
