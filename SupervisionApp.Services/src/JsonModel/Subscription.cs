/*
 * A subscription's uuid, status and credit counts, read from snake_case JSON keys.
 */
using System.Text.Json.Serialization;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class Subscription
    {
        public string Uuid { get; set; }

        [JsonPropertyName("credits_bought")]
        public int CreditsBought { get; set; }

        /// <summary>
        /// Nullable so that an absent or null credits_used stays null instead of 0.
        /// </summary>
        [JsonPropertyName("credits_used")]
        public int? CreditsUsed { get; set; }

        public string Status { get; set; }
    }
}
