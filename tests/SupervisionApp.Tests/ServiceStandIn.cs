/*
 * Starts ApiServer on a free loopback port with seed.json from the test output folder, and signs
 * in through AuthService as the app does.
 */
using Microsoft.Extensions.Logging.Abstractions;
using SupervisionApp.Services.Api;
using SupervisionApp.Stubs;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SupervisionApp.Tests
{
    /// <summary>
    /// Starts the service stand-in on a free loopback port, and signs in as the program does.
    /// </summary>
    static class ServiceStandIn
    {
        /// <summary>
        /// The sign-in tests expect the server to accept these credentials.
        /// </summary>
        public const string Email = "parent@example.com";
        public const string Password = "parent-password";

        public static ApiServer Start()
        {
            // Port 0 lets the system pick a free port; the port is read from the bound endpoint,
            // and the probe is stopped so that ApiServer can take the port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new ApiServer(Path.Combine(AppContext.BaseDirectory, "seed.json"), port);
        }

        public static async Task<ApiManager> SignIn(ApiServer server)
        {
            var apiManager = new ApiManager(server.BaseUrl);
            // The manager returned is the one the login ran through; the tests build their
            // services on it to act as the signed-in account.
            await new AuthService(NullLogger<AuthService>.Instance, apiManager).Login(Email, Password);
            return apiManager;
        }
    }
}
