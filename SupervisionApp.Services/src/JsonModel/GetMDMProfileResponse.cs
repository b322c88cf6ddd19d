/*
 * Maps the JSON key "device" to the profile whose Url DeviceService downloads.
 */
namespace SupervisionApp.Services.Api.JsonModel
{
    internal class GetMDMProfileResponse
    {
        [System.Text.Json.Serialization.JsonPropertyName("device")]
        public MDMProfile MDMProfile { get; set; }
    }
}
