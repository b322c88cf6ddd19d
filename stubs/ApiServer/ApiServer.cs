// Stand-in for the online supervision service, which these machines cannot reach. It answers the
// requests the program's services send, on loopback, with its state in memory from seed.json.
// No purchase is paid unless a test's own call to AddOrder adds one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace SupervisionApp.Stubs
{
    public class ApiServer : IDisposable
    {
        // ApiConstants.API_ERROR_CODE_SESSION_EXPIRED of the client.
        const int SESSION_EXPIRED = 100;
        const int WRONG_CREDENTIALS = 1;
        const int UNKNOWN_REQUEST = 404;
        const int DEVICE_REGISTERED_ELSEWHERE = 601;
        const int UNKNOWN_DEVICE = 607;
        const int UNKNOWN_MANAGED_USER = 608;

        readonly HttpListener Listener = new HttpListener();
        readonly object Lock = new object();

        public JsonNode State { get; }
        readonly JsonArray Sessions = new JsonArray();
        public JsonArray ResetLinksSent { get; } = new JsonArray();
        public JsonArray SupportMails { get; } = new JsonArray();
        public string BaseUrl { get; }

        public static void Main(string[] args)
        {
            using var server = new ApiServer(Path.Combine(AppContext.BaseDirectory, "seed.json"), args.Length > 0 ? int.Parse(args[0]) : 5080);
            Console.WriteLine("Service stand-in listening; set SUPERVISION_API_URL=" + server.BaseUrl);
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
        }

        public ApiServer(string seedPath, int port)
        {
            State = JsonNode.Parse(File.ReadAllText(seedPath))!;
            BaseUrl = "http://127.0.0.1:" + port + "/";
            Listener.Prefixes.Add(BaseUrl);
            Listener.Start();
            _ = Task.Run(Serve);
        }

        /// <summary>
        /// Adds a paid order for a user: only a test's own call does this.
        /// </summary>
        public void AddOrder(string userUuid, int creditsBought, int? creditsUsed, string status)
        {
            lock (Lock)
            {
                State["orders"]!.AsArray().Add(new JsonObject
                {
                    ["user"] = new JsonObject { ["uuid"] = userUuid },
                    ["subscription"] = new JsonObject { ["uuid"] = Guid.NewGuid().ToString(), ["credits_bought"] = creditsBought, ["credits_used"] = creditsUsed, ["status"] = status }
                });
            }
        }

        public void Dispose()
        {
            Listener.Close();
        }

        async Task Serve()
        {
            while (Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await Listener.GetContextAsync();
                }
                catch (Exception) when (!Listener.IsListening)
                {
                    return;
                }
                string reply;
                var path = context.Request.Url!.AbsolutePath.TrimStart('/');
                lock (Lock)
                {
                    reply = path.StartsWith("profiles/") ? Profile(path.Substring("profiles/".Length)) : Answer(context.Request, path);
                }
                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = path.StartsWith("profiles/") ? "application/x-apple-aspen-config" : "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        string Answer(HttpListenerRequest request, string path)
        {
            var body = JsonNode.Parse(new StreamReader(request.InputStream).ReadToEnd()) ?? new JsonObject();
            int code = 0;
            string message = "OK";
            JsonNode? payload;
            try
            {
                payload = path switch
                {
                    "login" => Login(body["User"]!),
                    "user/password/reset" => ResetPassword((string)body["User"]!["email"]!),
                    _ => Handle(path, body, SessionAccount(request.Headers["X-Token"]))
                };
            }
            catch (Refusal refusal)
            {
                (code, message, payload) = (refusal.Code, refusal.Message, refusal.Payload);
            }
            return new JsonObject
            {
                ["status"] = new JsonObject { ["code"] = code.ToString(), ["message"] = message },
                ["mwsResponse"] = payload ?? new JsonObject()
            }.ToJsonString();
        }

        JsonNode? Handle(string path, JsonNode body, JsonNode account)
        {
            return path switch
            {
                "purchase/list" => new JsonObject { ["orders"] = new JsonArray(State["orders"]!.AsArray().Where(order => (string)order!["user"]!["uuid"]! == (string)account["user"]!["uuid"]!).Select(order => order!.DeepClone()).ToArray()) },
                "defaults/filter-levels" => new JsonObject { ["filter_levels"] = State["filter_levels"]!.DeepClone() },
                "managed-user/add" => AddManagedUser(body["ManagedUser"]!, account),
                "device/identifier/list" => IdentifyDevice((string)body["device"]!["udid"]!, account),
                "device/device-info" => new JsonObject { ["device"] = FindDevice("profile_hash", body["device"]!["profile_hash"]).DeepClone() },
                "device/mdm-profile" => new JsonObject { ["device"] = new JsonObject { ["mdm_profile_url"] = BaseUrl + "profiles/" + (string)FindDevice("profile_hash", body["device"]!["profile_hash"])["profile_hash"]! } },
                "device/register" => RegisterDevice(FindDevice("uuid", body["device"]!["uuid"]), (string)body["managed_user"]!["uuid"]!, account),
                "device/active-user/update" => SetActiveUsers(FindDevice("uuid", body["device"]!["uuid"]), body["managed_users"]!.AsArray().Select(user => (string)user!["uuid"]!), account),
                "support/mail" => AddSupportMail(body["support"]!),
                _ => throw new Refusal(UNKNOWN_REQUEST, "Unknown request")
            };
        }

        JsonNode Login(JsonNode user)
        {
            var account = Accounts().FirstOrDefault(account => (string)account["email"]! == (string)user["email"]!
                && Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes((string)account["password"]!))) == (string)user["password"]!)
                ?? throw new Refusal(WRONG_CREDENTIALS, "Wrong email or password");
            var token = Guid.NewGuid().ToString();
            Sessions.Add(new JsonObject { ["token"] = token, ["email"] = (string)account["email"]! });
            return new JsonObject
            {
                ["session"] = new JsonObject { ["token"] = token, ["server_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
                ["user"] = account["user"]!.DeepClone(),
                ["organization"] = account["organization"]!.DeepClone(),
                ["managed_users"] = account["managed_users"]!.DeepClone()
            };
        }

        JsonNode? ResetPassword(string email)
        {
            // Says the same for an unknown address, and sends a link only to a known one.
            if (Accounts().Any(account => (string)account["email"]! == email))
            {
                ResetLinksSent.Add(email);
            }
            return null;
        }

        JsonNode SessionAccount(string? token)
        {
            var session = Sessions.FirstOrDefault(session => (string)session!["token"]! == token)
                ?? throw new Refusal(SESSION_EXPIRED, "Session expired");
            return Accounts().First(account => (string)account["email"]! == (string)session["email"]!);
        }

        JsonNode AddManagedUser(JsonNode managedUser, JsonNode account)
        {
            var user = new JsonObject
            {
                ["uuid"] = Guid.NewGuid().ToString(),
                ["name"] = (string)managedUser["name"]!,
                ["thumbnail"] = managedUser["imageData"]?.DeepClone(),
                ["birthdate"] = (string)managedUser["birthdate"]!,
                ["filter_level_id"] = (int)managedUser["filterLevelId"]!,
                ["timezone"] = (string)managedUser["timezone"]!
            };
            account["managed_users"]!.AsArray().Add(user);
            return new JsonObject { ["managed_user"] = user.DeepClone() };
        }

        JsonNode? IdentifyDevice(string udid, JsonNode account)
        {
            var owner = (string?)State["devices"]!.AsArray().FirstOrDefault(device => (string)device!["udid"]! == udid)?["account_uuid"];
            if (owner != null && owner != (string)account["organization"]!["uuid"]!)
            {
                var email = (string)Accounts().First(other => (string)other["organization"]!["uuid"]! == owner)["email"]!;
                throw new Refusal(DEVICE_REGISTERED_ELSEWHERE, "Device registered with another account", new JsonObject { ["device_registered_email"] = email });
            }
            return null;
        }

        JsonNode? RegisterDevice(JsonNode device, string managedUserUuid, JsonNode account)
        {
            SetActiveUsers(device, new[] { managedUserUuid }, account);
            device["account_uuid"] = (string)account["organization"]!["uuid"]!;
            device["status"] = "registered";
            return null;
        }

        JsonNode? SetActiveUsers(JsonNode device, IEnumerable<string> managedUserUuids, JsonNode account)
        {
            device["active_users"] = new JsonArray(managedUserUuids.Select(uuid =>
            {
                var user = account["managed_users"]!.AsArray().FirstOrDefault(user => (string)user!["uuid"]! == uuid)
                    ?? throw new Refusal(UNKNOWN_MANAGED_USER, "Unknown managed user");
                return (JsonNode)new JsonObject { ["uuid"] = uuid, ["name"] = (string)user["name"]! };
            }).ToArray());
            return null;
        }

        JsonNode? AddSupportMail(JsonNode support)
        {
            SupportMails.Add(support.DeepClone());
            return null;
        }

        JsonNode FindDevice(string key, JsonNode? value)
        {
            return State["devices"]!.AsArray().FirstOrDefault(device => (string?)device![key] == (string?)value)
                ?? throw new Refusal(UNKNOWN_DEVICE, "Unknown device");
        }

        string Profile(string profileHash)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\"><dict><key>PayloadType</key><string>Configuration</string>"
                + "<key>PayloadIdentifier</key><string>" + WebUtility.HtmlEncode(profileHash) + "</string></dict></plist>\n";
        }

        IEnumerable<JsonNode> Accounts()
        {
            return State["accounts"]!.AsArray().Select(account => account!);
        }

        class Refusal : Exception
        {
            public int Code { get; }
            public JsonNode? Payload { get; }

            public Refusal(int code, string message, JsonNode? payload = null) : base(message)
            {
                Code = code;
                Payload = payload;
            }
        }
    }
}
