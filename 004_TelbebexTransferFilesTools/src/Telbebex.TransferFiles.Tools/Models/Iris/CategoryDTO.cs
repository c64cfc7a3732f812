/*
 * A category code and its display name, read from camelCase JSON.
 */
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class CategoryDTO
    {
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
