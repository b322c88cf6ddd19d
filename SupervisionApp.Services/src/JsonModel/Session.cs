/*
 * A session token plus server_time, held as a 64-bit integer.
 */
using System.Text.Json.Serialization;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class Session
    {
        public string Token { get; set; }

        [JsonPropertyName("server_time")]
        public long ServerTime { get; set; }
    }
}
