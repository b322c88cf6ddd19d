/*
 * Wraps a single uuid read from the lowercase uuid key.
 */
using System.Text.Json.Serialization;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class UuidParam
    {
        [JsonPropertyName("uuid")]
        public string Uuid { get; set; }
    }
}
