/*
 * Declares what the screens ask of the service: sign-in, child profiles, devices looked up by
 * profile hash or UDID, support mail and account facts. App builds the implementations on one
 * shared ApiManager, and hands the child-user service only to the screens.
 */
using SupervisionApp.Business.Valtedor;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace SupervisionApp.Services.Interfaces.Api
{
    public interface IAuthService
    {
        Task Login(string username, string password);
        UserCredentials GetUserCredentials();
    }

    public interface IChildUserService
    {
        ObservableCollection<ChildUser> GetObservableChildUsers();
        /// <summary>
        /// The image is optional and defaults to null. The returned child carries the uuid the
        /// service assigned.
        /// </summary>
        Task<ChildUser> AddManagedUser(string name, DateTime birthDate, bool monitorOnly, string? imageData = null);
    }

    public interface IDeviceService
    {
        Task<string?> GetDeviceAccountEmail(string deviceUDID);
        Task<Device?> GetDeviceInfoAsync(string profileHash);
        Task GetMDMProfileAsync(string profileHash, string filePath);
        Task RegisterDeviceAsync(string profileHash, string managedUserUuid);
        Task UpdateActiveUserForDeviceAsync(string profileHash, string managedUserUuid);
    }

    public interface ISupportService
    {
        Task sendSupportMailAsync(string subject, string message);
    }

    public interface IUserService
    {
        Task SendResetPasswordLink(string emailAddress);
        string GetAccountUuid();
        Task<int> GetRemainingCredits();
    }
}
