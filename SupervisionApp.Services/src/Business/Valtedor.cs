/*
 * Data classes for what the service reports and what the user types. Device has settable fields
 * that stay null until filled. ChildUser is fixed once built. UserCredentials holds the entered
 * email and password.
 */
namespace SupervisionApp.Business.Valtedor
{
    /// <summary>
    /// A device as the service knows it.
    /// </summary>
    public class Device
    {
        public string? Uuid { get; set; }
        public string? UDID { get; set; }
        public string? Name { get; set; }
        public string? ProfileHash { get; set; }
        public string? MDMStatus { get; set; }
        public string? AccountUuid { get; set; }
        public string? Status { get; set; }
        /// <summary>
        /// The one non-nullable field of Device, false until set.
        /// </summary>
        public bool IsSupervised { get; set; }
        public string? ActiveUserUuid { get; set; }
        public string? ActiveUserName { get; set; }
    }

    /// <summary>
    /// A child profile of the signed-in account.
    /// </summary>
    public class ChildUser
    {
        public ChildUser(string uuid, string name, string? thumbnail)
        {
            Uuid = uuid;
            Name = name;
            Thumbnail = thumbnail;
        }

        public string Uuid { get; }
        public string Name { get; }
        public string? Thumbnail { get; }
    }

    public class UserCredentials
    {
        public string? Email { get; set; }
        public string? Password { get; set; }
    }
}
