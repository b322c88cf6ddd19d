/*
 * Sends device requests to the API and turns certain API error codes into ordinary results.
 * GetDeviceInfoAsync maps code 607 to null. RegisterDeviceAsync polls it until the MDM status
 * reports checked-in, then links the device's server UUID to a managed user. GetDeviceAccountEmail
 * treats error 601 as carrying the registered email and a successful call as "no email". Every
 * request uses the session token, so a login must come first.
 */
using Microsoft.Extensions.Logging;
using SupervisionApp.Business.Valtedor;
using SupervisionApp.Services.Api.JsonModel;
using SupervisionApp.Services.Database;
using SupervisionApp.Services.Interfaces.Api;
using System.Collections.Generic;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Device = SupervisionApp.Business.Valtedor.Device;

namespace SupervisionApp.Services.Api
{
    public class DeviceService : BaseApiService, IDeviceService
    {
        private readonly ILogger<DeviceService> Logger;

        public DeviceService(ILogger<DeviceService> logger, ApiManager apiManager) : base(apiManager)
        {
            Logger = logger;
        }



        /// <summary>
        /// Returns null when the listing succeeds. Returns the email only when the API fails with
        /// code 601.
        /// </summary>
        public async Task<string?> GetDeviceAccountEmail(string deviceUDID)
        {
            var requestJsonBodyDictionary = new Dictionary<string, dynamic>() { { "device", new { udid = deviceUDID } } };

            try
            {
                _ = await ApiManager.PostAsync<dynamic>("device/identifier/list", requestJsonBodyDictionary, ApiRequestType.Session);
                return null;
            }
            catch (ApiException ex)
            {
                if (ex.Code == 601)
                {
                    // The 601 error body is wrapped in "mwsResponse", which ApiResponse unwraps to
                    // reach device_registered_email.
                    var result = JsonSerializer.Deserialize<ApiResponse<DeviceRegisteredEmail>>(ex.Response, ApiManager.JsonOptions);
                    return result.Response.Email;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the API answers 607. Callers treat null as "no
        /// device info yet".
        /// </summary>
        public async Task<Device?> GetDeviceInfoAsync(string profileHash)
        {
            var requestJsonBodyDictionary = new Dictionary<string, dynamic>() { { "device", new { profile_hash = profileHash } } };

            try
            {
                var result = await ApiManager.PostAsync<DeviceInfoResponse>("device/device-info", requestJsonBodyDictionary, ApiRequestType.Session);
                return result.Device.ToBusinessModel();
            }
            catch (ApiException ex)
            {
                if (ex.Code == 607)
                {
                    return null;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Two steps: ask the API for the profile URL, then download it synchronously to filePath
        /// with WebClient.
        /// </summary>
        public async Task GetMDMProfileAsync(string profileHash, string filePath)
        {
            var requestJsonBodyDictionary = new Dictionary<string, dynamic>() { { "device", new { profile_hash = profileHash } } };


            var result = await ApiManager.PostAsync<GetMDMProfileResponse>("device/mdm-profile", requestJsonBodyDictionary, ApiRequestType.Session);
            using (var client = new WebClient())
            {
                client.DownloadFile(result.MDMProfile.Url, filePath);
            }
        }

        /// <summary>
        /// Polls device info at most three times: one first call plus two retries, 3 seconds apart,
        /// so about 6 seconds of waiting. Then it registers or throws.
        /// </summary>
        public async Task RegisterDeviceAsync(string profileHash, string managedUserUuid)
        {
            int retryCounter = 2;

            var response = await GetDeviceInfoAsync(profileHash);
            // Loops while info is missing or the status is not MDM_STATUS_CHECKED_IN, as long as
            // retries remain.
            while ((response == null || response.MDMStatus != ApiConstants.MDM_STATUS_CHECKED_IN) && retryCounter > 0)
            {
                await Task.Delay(3000);
                response = await GetDeviceInfoAsync(profileHash);
                retryCounter--;
            }

            // If the last poll is still null or not checked in, registration stops with an
            // exception and nothing is posted.
            if (response == null || response.MDMStatus != ApiConstants.MDM_STATUS_CHECKED_IN)
            {
                throw new System.Exception("Device not checked-in yet...");
            }

            // The device is identified by the server-side Uuid from device info, not by the
            // profile hash.
            var requestJsonBodyDictionary = new Dictionary<string, dynamic>()
            { { "device", new UuidParam { Uuid= response.Uuid } },
             { "managed_user", new UuidParam { Uuid = managedUserUuid } }
            };

            await ApiManager.PostAsync<dynamic>("device/register", requestJsonBodyDictionary, ApiRequestType.Session);
        }

        public async Task UpdateActiveUserForDeviceAsync(string profileHash, string managedUserUuid)
        {
            // Unlike RegisterDeviceAsync, this does no polling. If no info comes back, the device
            // Uuid sent is null.
            var response = await GetDeviceInfoAsync(profileHash);
            var requestJsonBodyDictionary = new Dictionary<string, dynamic>()
            { { "device", new UuidParam { Uuid= response?.Uuid } },
             { "managed_users", new List<UuidParam>() { new UuidParam { Uuid = managedUserUuid } } }
            };

            await ApiManager.PostAsync<dynamic>("device/active-user/update", requestJsonBodyDictionary, ApiRequestType.Session);

        }
    }
}
