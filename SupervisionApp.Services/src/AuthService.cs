/*
 * Signs a user in and keeps the session in the shared ApiManager. Login sends the email and an MD5
 * hash of the password without a token. It then stores the credentials, session token, user and
 * organization UUID on ApiManager. Other services read these values later; for example,
 * SupportService and UserService read ApiManager.User, so Login has to finish first.
 * GetUserCredentials only returns what Login stored.
 */
using Microsoft.Extensions.Logging;
using SupervisionApp.Business.Valtedor;
using SupervisionApp.Services.Api.JsonModel;
using SupervisionApp.Services.Interfaces.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SupervisionApp.Services.Api
{
    public class AuthService : IAuthService
    {
        private readonly ILogger<AuthService> Logger;
        private readonly ApiManager ApiManager;

        public AuthService(ILogger<AuthService> logger, ApiManager apiManager)
        {
            Logger = logger;
            ApiManager = apiManager;
        }

        public async Task Login(string username, string password)
        {
            Logger.LogInformation("AuthService::Login()");


            var requestJsonBodyDictionary = new Dictionary<string, dynamic>();
            // The password goes out as ApiUtility.MD5Hash(password), not as typed, under a "User"
            // object in the JSON body.
            requestJsonBodyDictionary.Add("User", new { email = username, password = ApiUtility.MD5Hash(password) });


            var result = await ApiManager.PostAsync<LoginResponse>("login", requestJsonBodyDictionary, ApiRequestType.NoToken);
            // The credentials are set only after PostAsync returns, and they hold the password as
            // typed, not the hash that was sent.
            ApiManager.UserCredentials = new UserCredentials { Email = username, Password = password };
            // Later calls made with ApiRequestType.Session depend on this token being set here.
            ApiManager.SessionToken = result.Session.Token;
            ApiManager.User = result.User;
            ApiManager.AccountUuid = result.Organization.Uuid;

            Logger.LogInformation("Token received");
            // Logs one line per managed user UUID. Nothing else is done with the list.
            result.managedUsers.ForEach(user => Logger.LogInformation("User:" + user.Uuid));
        }

        public UserCredentials GetUserCredentials()
        {
            return ApiManager.UserCredentials;
        }
    }
}
