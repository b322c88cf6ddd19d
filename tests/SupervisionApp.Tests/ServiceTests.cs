/*
 * Calls the services against ApiServer, each test on its own server started by ServiceStandIn.
 * Most tests sign in first and build each service on the same ApiManager, so the services share
 * one session. The tests then check what each call returns and what it changed in the server's
 * State, ResetLinksSent or SupportMails.
 */
using Microsoft.Extensions.Logging.Abstractions;
using SupervisionApp.Services.Api;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace SupervisionApp.Tests
{
    public class ServiceTests
    {
        [Fact]
        public async Task SignInKeepsCredentialsAndHandsOnTheAccount()
        {
            using var server = ServiceStandIn.Start();
            var apiManager = new ApiManager(server.BaseUrl);
            var authService = new AuthService(NullLogger<AuthService>.Instance, apiManager);

            await authService.Login(ServiceStandIn.Email, ServiceStandIn.Password);

            Assert.Equal(ServiceStandIn.Email, authService.GetUserCredentials().Email);
            Assert.Equal(ServiceStandIn.Password, authService.GetUserCredentials().Password);
            // A UserService built on the same manager sees the account of the sign-in, which shows
            // that the manager keeps the session.
            Assert.Equal("org-parent", new UserService(NullLogger<UserService>.Instance, apiManager).GetAccountUuid());
        }

        [Fact]
        public async Task WrongPasswordIsRefusedAndKeepsNoCredentials()
        {
            using var server = ServiceStandIn.Start();
            var authService = new AuthService(NullLogger<AuthService>.Instance, new ApiManager(server.BaseUrl));

            // Assert.ThrowsAsync expects exactly ApiException, not a type derived from it.
            await Assert.ThrowsAsync<ApiException>(() => authService.Login(ServiceStandIn.Email, "wrong"));
            // A refused login leaves no email behind.
            Assert.Null(authService.GetUserCredentials().Email);
        }

        [Fact]
        public async Task SessionRequestBeforeSignInIsRefusedAsExpired()
        {
            using var server = ServiceStandIn.Start();
            var userService = new UserService(NullLogger<UserService>.Instance, new ApiManager(server.BaseUrl));

            // This call needs a session, and none was started.
            var error = await Assert.ThrowsAsync<ApiException>(() => userService.GetRemainingCredits());
            // Code 100 is the error the server returns for a missing or expired session.
            Assert.Equal(100, error.Code);
        }

        [Fact]
        public async Task ResetLinkIsSentToTheAddress()
        {
            using var server = ServiceStandIn.Start();

            await new UserService(NullLogger<UserService>.Instance, new ApiManager(server.BaseUrl)).SendResetPasswordLink(ServiceStandIn.Email);

            // Exactly one link was sent, and it was sent to the given address.
            Assert.Equal(ServiceStandIn.Email, (string)server.ResetLinksSent.Single()!);
        }

        [Fact]
        public async Task RemainingCreditsCountOnlyTheUsersCurrentOrder()
        {
            using var server = ServiceStandIn.Start();
            var userService = new UserService(NullLogger<UserService>.Instance, await ServiceStandIn.SignIn(server));
            // The user has no orders yet, so there are no credits.
            Assert.Equal(0, await userService.GetRemainingCredits());

            // Only the third order belongs to user-parent and is active; the orders of the other
            // user and the canceled order add nothing.
            server.AddOrder("user-other", 50, 0, "active");
            server.AddOrder("user-parent", 20, 0, "canceled");
            server.AddOrder("user-parent", 10, 3, "active");

            // The expected 7 equals the third order's second argument less its third: 10 − 3.
            Assert.Equal(7, await userService.GetRemainingCredits());
        }

        [Fact]
        public async Task AddedChildJoinsTheListWithItsFilterLevel()
        {
            using var server = ServiceStandIn.Start();
            var childUserService = new ChildUserService(NullLogger<ChildUserService>.Instance, await ServiceStandIn.SignIn(server));

            // MonitorOnly true here and false below; the two should be stored with different
            // filter levels.
            var monitored = await childUserService.AddManagedUser("Kim", new System.DateTime(2015, 3, 5), true);
            var managed = await childUserService.AddManagedUser("Lee", new System.DateTime(2016, 4, 6), false, "aW1hZ2U=");

            Assert.Contains(monitored, childUserService.GetObservableChildUsers());
            Assert.Contains(managed, childUserService.GetObservableChildUsers());
            // The thumbnail passed in comes back on the returned user.
            Assert.Equal("aW1hZ2U=", managed.Thumbnail);
            var added = server.State["accounts"]![0]!["managed_users"]!.AsArray();
            // Monitor-only is stored as filter level 3, and the other child as 7.
            Assert.Equal(3, (int)added.Single(user => (string)user!["uuid"]! == monitored.Uuid)!["filter_level_id"]!);
            Assert.Equal(7, (int)added.Single(user => (string)user!["uuid"]! == managed.Uuid)!["filter_level_id"]!);
            // 5 March 2015 is stored as "20150305".
            Assert.Equal("20150305", (string)added.Single(user => (string)user!["uuid"]! == monitored.Uuid)!["birthdate"]!);
        }

        [Fact]
        public async Task DeviceAccountEmailNamesTheOtherAccountOnly()
        {
            using var server = ServiceStandIn.Start();
            var deviceService = new DeviceService(NullLogger<DeviceService>.Instance, await ServiceStandIn.SignIn(server));

            Assert.Equal("other@example.com", await deviceService.GetDeviceAccountEmail("udid-other"));
            // udid-ready yields null, while udid-other names the other account's email.
            Assert.Null(await deviceService.GetDeviceAccountEmail("udid-ready"));
        }

        [Fact]
        public async Task DeviceInfoOfAKnownDeviceElseNull()
        {
            using var server = ServiceStandIn.Start();
            var deviceService = new DeviceService(NullLogger<DeviceService>.Instance, await ServiceStandIn.SignIn(server));

            // Devices are looked up by hash, and the result carries the device's udid, status and
            // supervision.
            var device = await deviceService.GetDeviceInfoAsync("hash-ready");

            Assert.Equal("device-ready", device!.Uuid);
            Assert.Equal("udid-ready", device.UDID);
            Assert.Equal("checked-in", device.MDMStatus);
            Assert.True(device.IsSupervised);
            // An unknown hash gives null rather than an error.
            Assert.Null(await deviceService.GetDeviceInfoAsync("hash-unknown"));
        }

        [Fact]
        public async Task MDMProfileIsSavedToTheFile()
        {
            using var server = ServiceStandIn.Start();
            var deviceService = new DeviceService(NullLogger<DeviceService>.Instance, await ServiceStandIn.SignIn(server));
            var filePath = Path.GetTempFileName();

            await deviceService.GetMDMProfileAsync("hash-ready", filePath);

            // The saved profile contains the device hash; the temporary file is deleted
            // afterwards.
            Assert.Contains("hash-ready", File.ReadAllText(filePath));
            File.Delete(filePath);
        }

        [Fact]
        public async Task RegisterTakesACheckedInDeviceOnly()
        {
            using var server = ServiceStandIn.Start();
            var deviceService = new DeviceService(NullLogger<DeviceService>.Instance, await ServiceStandIn.SignIn(server));

            // Registering links the device to the signed-in account and sets child-sam, named Sam,
            // as its active user.
            await deviceService.RegisterDeviceAsync("hash-ready", "child-sam");
            var device = await deviceService.GetDeviceInfoAsync("hash-ready");

            Assert.Equal("registered", device!.Status);
            Assert.Equal("org-parent", device.AccountUuid);
            Assert.Equal("Sam", device.ActiveUserName);
            // A device that is not checked in is refused; ThrowsAsync<System.Exception> passes
            // only if the exception is exactly System.Exception.
            await Assert.ThrowsAsync<System.Exception>(() => deviceService.RegisterDeviceAsync("hash-waiting", "child-sam"));
        }

        [Fact]
        public async Task ActiveChildOfADeviceIsUpdated()
        {
            using var server = ServiceStandIn.Start();
            var apiManager = await ServiceStandIn.SignIn(server);
            var deviceService = new DeviceService(NullLogger<DeviceService>.Instance, apiManager);
            // The child is created through the same session, so its uuid exists on the server.
            var child = await new ChildUserService(NullLogger<ChildUserService>.Instance, apiManager).AddManagedUser("Kim", new System.DateTime(2015, 3, 5), true);

            await deviceService.UpdateActiveUserForDeviceAsync("hash-ready", child.Uuid);

            // Reading the device back shows the new active user.
            Assert.Equal(child.Uuid, (await deviceService.GetDeviceInfoAsync("hash-ready"))!.ActiveUserUuid);
        }

        [Fact]
        public async Task SupportMailIsSentAsTheSignedInUser()
        {
            using var server = ServiceStandIn.Start();
            var supportService = new SupportService(await ServiceStandIn.SignIn(server), NullLogger<SupportService>.Instance);

            // The subject goes first, then the message.
            await supportService.sendSupportMailAsync("Help", "The profile does not install");

            var mail = server.SupportMails.Single()!;
            // The mail's author is the signed-in user and not the email address.
            Assert.Equal("user-parent", (string)mail["author"]!);
            Assert.Equal("The profile does not install", (string)mail["message"]!);
        }
    }
}
