using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataLayer.Services;
using DataLayerPCL;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Plugin.SecureStorage;
using Xunit;

namespace RenteRo.Tests
{
    // Tests that use the server, the process-wide HWVIEWER_* settings or the stored token run one
    // at a time in this collection.
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerClientTests.Server>
    {
    }

    [Collection("Server")]
    public class ServerClientTests
    {
        private const string Email = "parent@example.com";
        private const string Password = "Parent2024";

        private readonly WareHouseHttpServiceClient _client;
        private readonly CancellationToken _ct = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

        public ServerClientTests(Server server)
        {
            _client = Server.ClientFor(server.App);
            CrossSecureStorage.Current.DeleteKey(WareHouseHttpServiceClient.AccessTokenKey);
        }

        [Fact]
        public async Task LoginKeepsTheTokenOnlyForTheRightPassword()
        {
            Assert.Equal(RequestStatus.InvalidData, await _client.ReceiveAccessToken(_ct, Email, "Wrong2024"));
            Assert.False(CrossSecureStorage.Current.HasKey(WareHouseHttpServiceClient.AccessTokenKey));

            Assert.Equal(RequestStatus.Success, await _client.ReceiveAccessToken(_ct, Email, Password));
            Assert.True(CrossSecureStorage.Current.HasKey(WareHouseHttpServiceClient.AccessTokenKey));
        }

        [Fact]
        public async Task SignUpAnswersTheServersFieldErrorsAndThenLetsTheNewAccountIn()
        {
            RequestResponse refused = await _client.SignUpAsync(_ct, DataConverter.SerializeRegistrationData(Email, "short"));
            var errors = DataConverter.DeserializeRegistrationResponse(refused.json_content);

            Assert.Equal(RequestStatus.InvalidData, refused.ret_code);
            Assert.Equal("A user with that email already exists.", errors.email[0]);
            Assert.Contains("at least 8 characters", errors.password[0]);

            RequestResponse made = await _client.SignUpAsync(_ct, DataConverter.SerializeRegistrationData("new@example.com", "NewUser2024"));
            Assert.Equal(RequestStatus.Success, made.ret_code);
            Assert.Equal(RequestStatus.Success, await _client.ReceiveAccessToken(_ct, "new@example.com", "NewUser2024"));
            Assert.Empty((await _client.ReceiveDevicesAsync(_ct)).content);
        }

        [Fact]
        public async Task RevokedTokenIsRefusedWithNeedLogin()
        {
            await _client.ReceiveAccessToken(_ct, Email, Password);
            string token = CrossSecureStorage.Current.GetValue(WareHouseHttpServiceClient.AccessTokenKey);

            await _client.RevokeAccessToken();
            Assert.False(CrossSecureStorage.Current.HasKey(WareHouseHttpServiceClient.AccessTokenKey));

            // The old token, were it still kept, is refused by the server.
            CrossSecureStorage.Current.SetValue(WareHouseHttpServiceClient.AccessTokenKey, token);
            Assert.Equal(RequestStatus.NeedLogin, (await _client.ReceiveDevicesAsync(_ct)).ret_code);
        }

        [Fact]
        public async Task StoppedServerAnswersServiceUnavailable()
        {
            WebApplication app = await Server.StartAsync();
            WareHouseHttpServiceClient client = Server.ClientFor(app);

            RequestResponse version = await client.ReceiveCurrentVersionInfoAsync();
            Assert.Equal("1.0.0", DataConverter.DeserializeAppVersionResponse(version.json_content).version);

            await app.StopAsync();
            await app.DisposeAsync();

            RequestStatus status = (await client.ReceiveCurrentVersionInfoAsync()).ret_code;
            Assert.True(status == RequestStatus.ServiceUnavailable || status == RequestStatus.ErrorNoInternetConnection, status.ToString());
            Assert.Equal(RequestStatus.ServiceUnavailable, await client.ReceiveAccessToken(_ct, Email, Password));
        }

        [Fact]
        public async Task AccountReadsItsOwnDevicesAndPagesThroughActivities()
        {
            await _client.ReceiveAccessToken(_ct, Email, Password);

            RequestResponse devices = await _client.ReceiveDevicesAsync(_ct);
            Assert.Equal(new long[] { 1, 2 }, devices.content.Select(d => (long)JObject.Parse(d)["Id"]));
            // Another account's device is not found.
            Assert.Equal(RequestStatus.InvalidData, (await _client.ReceiveActivitiesAsync(_ct, 3, 0)).ret_code);

            RequestResponse activities = await _client.ReceiveActivitiesAsync(_ct, 1, 1005);
            Assert.Equal(20, activities.content.Count);
            while (!string.IsNullOrEmpty(activities.next_url))
                Assert.Equal(RequestStatus.Success, (await _client.ReceiveNextPageAsync(_ct, activities)).ret_code);

            var ids = activities.content.Select(a => (long)JObject.Parse(a)["Id"]).ToList();
            Assert.Equal(1006, ids[0]);
            Assert.Equal(ids.Count, activities.rec_counter);
            Assert.Equal(ids.OrderBy(i => i).Distinct(), ids);
            Assert.Empty((await _client.ReceiveActivitiesAsync(_ct, 1, ids.Last())).content);

            string path = Path.Combine(Environment.GetEnvironmentVariable("HWVIEWER_DATA"), "media", "photo.png");
            Assert.Equal(RequestStatus.Success, await _client.DownloadAttachmentAsync(_ct, 5001, path));
            Assert.Equal(0x89, File.ReadAllBytes(path)[0]);
        }

        /// <summary>
        /// The server stand-in on a free loopback port with the sample data, and a fresh data
        /// folder for the secure storage.
        /// </summary>
        public sealed class Server : IAsyncLifetime
        {
            public WebApplication App { get; private set; }

            public static async Task<WebApplication> StartAsync()
            {
                string data = Path.Combine(AppContext.BaseDirectory, "sample-data.json");
                WebApplication app = WarehouseServer.Program.BuildApp(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning", data });
                await app.StartAsync();
                return app;
            }

            // The client takes the server's address from the setting when it is made.
            public static WareHouseHttpServiceClient ClientFor(WebApplication app)
            {
                Environment.SetEnvironmentVariable("HWVIEWER_SERVER", app.Urls.First());
                return new WareHouseHttpServiceClient();
            }

            public async Task InitializeAsync()
            {
                string folder = Path.Combine(Path.GetTempPath(), "hwviewer-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                Environment.SetEnvironmentVariable("HWVIEWER_DATA", folder);
                App = await StartAsync();
            }

            public async Task DisposeAsync()
            {
                await App.DisposeAsync();
                Directory.Delete(Environment.GetEnvironmentVariable("HWVIEWER_DATA"), true);
            }
        }
    }
}
