/*
 * JSON shapes for API device and managed-user responses, with attributes mapping snake_case keys
 * to properties. DeviceService reads Device's MDMStatus and Uuid and deserializes
 * DeviceRegisteredEmail from error bodies. ChildUserService reads
 * AddManagedUserResponse.ManagedUser.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class ActiveUser
    {
        public string Uuid { get; set; }
        public string Name { get; set; }
    }
    /// <summary>
    /// Body of managed-user/add. ChildUserService converts ManagedUser to a business model.
    /// </summary>
    internal class AddManagedUserResponse
    {
        [System.Text.Json.Serialization.JsonPropertyName("managed_user")]
        public ManagedUser ManagedUser { get; set; }   
    }

    internal class ApiResponseStatus
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    internal class BaseResponse
    {
        public ApiResponseStatus Status { get; set; }
    }


    /// <summary>
    /// Server device record, converted with ToBusinessModel in DeviceService.
    /// </summary>
    internal class Device
    {
        public string Uuid { get; set; }
        public string Udid { get; set; }
        public string Name { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("profile_hash")]
        public string ProfileHash { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("mdm_status")]
        public string MDMStatus { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("status")]
        public string Status { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("account_uuid")]
        public string AccountUuid { get; set; }

        /// <summary>
        /// Stored as an int exactly as the JSON gives it, not as a bool.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("is_supervised")]
        public int IsSupervised { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("active_users")]
        public List<ActiveUser> ActiveUsers { get; set; }
    }
            
    /// <summary>
    /// Read from the body of a 601 error in GetDeviceAccountEmail.
    /// </summary>
    internal class DeviceRegisteredEmail
    {
        [System.Text.Json.Serialization.JsonPropertyName("device_registered_email")]
        public string Email { get; set; }
    }

    internal class DeviceInfoResponse
    {
        public Device Device { get; set; }
    }
}
