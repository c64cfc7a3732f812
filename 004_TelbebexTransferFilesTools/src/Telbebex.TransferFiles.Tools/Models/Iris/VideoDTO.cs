/*
 * A single video link, read from the url key.
 */
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class VideoDTO
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
