/*
 * Sends every service call as a JSON POST to BaseUrl plus a path. PostAsync adds the client
 * headers and a token chosen by the request type. It reads the reply twice: once for its status,
 * throwing ApiException when the code is not zero, then for the typed payload. Sign-in state sits
 * in public or internal properties, so the services sharing one instance see the same values.
 */
using SupervisionApp.Business.Valtedor;
using SupervisionApp.Services.Api.JsonModel;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace SupervisionApp.Services.Api
{
    /// <summary>
    /// Posts requests to the service and keeps what the sign-in hands on.
    /// </summary>
    public class ApiManager
    {
        private const int API_SUCCESS_CODE = 0;
        /// <summary>
        /// Static, so all instances and requests reuse one client instead of opening one per call.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();

        /// <summary>
        /// Case-insensitive, so a reply field such as "status" fills a property named Status.
        /// </summary>
        internal static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        private readonly string BaseUrl;

        public UserCredentials UserCredentials { get; set; } = new UserCredentials();
        public User? User { get; set; }
        public string? AccountUuid { get; set; }
        internal string? SessionToken { get; set; }

        /// <param name="baseUrl">The service's address; by default the setting SUPERVISION_API_URL, else API_BASE_URL.</param>
        public ApiManager(string? baseUrl = null)
        {
            BaseUrl = baseUrl ?? Environment.GetEnvironmentVariable("SUPERVISION_API_URL") ?? ApiConstants.API_BASE_URL;
        }

        internal async Task<T> PostAsync<T>(string path, Dictionary<string, dynamic>? body, ApiRequestType requestType)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, BaseUrl + path);
            request.Headers.Add("X-Client-Identity", ApiConstants.API_CLIENT_IDENTITY);
            request.Headers.Add("X-Client-Key", ApiConstants.API_CLIENT_KEY);
            request.Headers.Add("X-Client-Version", ApiConstants.API_CLIENT_VERSION);
            // NoToken sends no X-Token; Session sends the stored SessionToken; any other type
            // sends the session-less token.
            if (requestType != ApiRequestType.NoToken)
            {
                request.Headers.Add("X-Token", requestType == ApiRequestType.Session ? SessionToken : ApiConstants.API_SESSION_LESS_TOKEN);
            }
            // A null body is sent as an empty JSON object.
            request.Content = new StringContent(JsonSerializer.Serialize(body ?? new Dictionary<string, dynamic>()), Encoding.UTF8, "application/json");

            using var response = await HttpClient.SendAsync(request);
            var reply = await response.Content.ReadAsStringAsync();
            var status = JsonSerializer.Deserialize<BaseResponse>(reply, JsonOptions)!.Status;
            // The code arrives as a string, so "0" passes and "100" becomes an ApiException with
            // Code 100. A non-numeric code makes int.Parse throw FormatException.
            var code = int.Parse(status.Code);
            if (code != API_SUCCESS_CODE)
            {
                // The HTTP status of the response is not consulted; only this code in the reply
                // body decides.
                throw new ApiException(code, reply, status.Message);
            }
            return JsonSerializer.Deserialize<ApiResponse<T>>(reply, JsonOptions)!.Response;
        }
    }

    /// <summary>
    /// Thrown by PostAsync for a non-zero status code, with the service's status message as
    /// Message.
    /// </summary>
    public class ApiException : Exception
    {
        public int Code { get; }

        /// <summary>
        /// The raw reply, which may still carry a payload.
        /// </summary>
        public string Response { get; }

        public ApiException(int code, string response, string message) : base(message)
        {
            Code = code;
            Response = response;
        }
    }

    internal static class ApiUtility
    {
        public static string MD5Hash(string text)
        {
            // Gives 32 lowercase hex digits for the MD5 of the text's UTF-8 bytes.
            return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
