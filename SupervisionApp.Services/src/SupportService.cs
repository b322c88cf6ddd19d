/*
 * Sends a support message to the API as the signed-in parent. The author is ApiManager.User.Uuid,
 * so Login must have set User first. The body also carries the entry assembly's version, the fixed
 * values "parent" and "windows", and the current time.
 */
using Microsoft.Extensions.Logging;
using SupervisionApp.Services.Interfaces.Api;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace SupervisionApp.Services.Api
{
    public class SupportService : ISupportService
    {
        private readonly ILogger<SupportService> Logger;
        private readonly ApiManager ApiManager;

        public SupportService(ApiManager apiManager, ILogger<SupportService> logger)
        {
            Logger = logger;
            ApiManager = apiManager;
        }

        public async Task sendSupportMailAsync(string subject, string message)
        {
            Logger.LogInformation("SupportService::sendSupportMail()");

            var requestJsonBodyDictionary = new Dictionary<string, dynamic>();
            // All fields go under a single "support" key, and the timestamp is sent as a string,
            // not a number.
            requestJsonBodyDictionary.Add("support", new {
                author = ApiManager.User.Uuid,
                from_role = "parent",
                subject = subject,
                message = message,
                source = "windows",
                source_version = Assembly.GetEntryAssembly().GetName().Version.ToString(),
                timestamp= DateTimeOffset.Now.ToUnixTimeSeconds().ToString()
            });

            await ApiManager.PostAsync<dynamic>("support/mail", requestJsonBodyDictionary, ApiRequestType.Session);
        }
    }
}
