/*
 * Carries only the organization's uuid from the JSON payload.
 */
namespace SupervisionApp.Services.Api.JsonModel
{
    internal class Organization
    {
        public string Uuid { get; set; }
    }
}
