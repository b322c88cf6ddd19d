/*
 * Holds one URL, read from the mdm_profile_url JSON key.
 */
using System.Text.Json.Serialization;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class MDMProfile
    {
        [JsonPropertyName("mdm_profile_url")]
        public string Url { get; set; }
    }
}
