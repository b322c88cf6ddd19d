/*
 * Bundles a session, user, organization and managed-user list that arrive in one JSON object.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class LoginResponse
    {
        public Session Session { get; set; }
        public User User { get; set; }
        public Organization Organization { get; set; }
        /// <summary>
        /// The key is snake_case, so only this property needs an explicit name mapping.
        /// </summary>
        [JsonPropertyName("managed_users")]
        public List<ManagedUser> managedUsers { get; set; }
    }
}
