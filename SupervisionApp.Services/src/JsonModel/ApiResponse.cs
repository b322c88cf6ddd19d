/*
 * Generic wrapper whose payload sits under the JSON property "mwsResponse".
 */
using System.Text.Json;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class ApiResponse<T>
    {
        [System.Text.Json.Serialization.JsonPropertyName("mwsResponse")]
        public T Response { get; set; }
    }

}
