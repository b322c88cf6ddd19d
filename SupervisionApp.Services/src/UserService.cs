/*
 * Account queries against the API. The password reset link needs no token. The others use the
 * session and the user and account UUID that Login stored on ApiManager.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using SupervisionApp.Services.Api.JsonModel;
using SupervisionApp.Services.Interfaces.Api;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SupervisionApp.Services.Api
{
    public class UserService : BaseApiService, IUserService
    {
        private readonly ILogger<UserService> Logger;

        public UserService(ILogger<UserService> logger, ApiManager apiManager) : base(apiManager)
        {
            Logger = logger;
        }

        public async Task SendResetPasswordLink(string emailAddress)
        {
            var requestJsonBodyDictionary = new Dictionary<string, dynamic>() { { "User", new { email = emailAddress } } };
            // NoToken lets this run before anyone has logged in.
            await ApiManager.PostAsync<dynamic>("user/password/reset", requestJsonBodyDictionary, ApiRequestType.NoToken);
        }

        public string GetAccountUuid()
        {
            // Returns the UUID from the organization in the login response, or null before Login.
            return ApiManager.AccountUuid;
        }

        /// <summary>
        /// Counts the credits left on the signed-in user's first active or trialing order. It
        /// returns 0 when there is none.
        /// </summary>
        public async Task<int> GetRemainingCredits()
        {
            var orders = await ListAllPurchasesAsync();

            // Only the first order matching both the user's UUID and the status is used, even if
            // several match.
            var currentOrder = orders.Where(order => order.User.Uuid == ApiManager.User.Uuid && (order.Subscription.Status == "active" || order.Subscription.Status == "trialing")).FirstOrDefault();

            if (currentOrder == null)
            {
                return 0;
            }
            // A null CreditsUsed counts as 0, so 10 bought and 3 used give 7, and 10 bought with
            // nothing used gives 10.
            return currentOrder.Subscription.CreditsBought - (currentOrder.Subscription.CreditsUsed ?? 0);

        }

        private async Task<List<Order>> ListAllPurchasesAsync()
        {
            var response = await ApiManager.PostAsync<ListPurchaseResponse>("purchase/list", null, ApiRequestType.Session);
            return response.Orders;
        }

        /// <summary>
        /// Returns the devices from device/list as JSON-model Device objects, not business ones.
        /// </summary>
        private async Task<List<Device>> ListDevicesAsync()
        {
            var response = await ApiManager.PostAsync<ListDeviceResponse>("device/list", null, ApiRequestType.Session);
            return response.Devices;
        }
    }
}
