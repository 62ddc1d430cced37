/*
 * Runs the warehouse server in-process on a loopback port with sample data and drives it through
 * the HTTP service client. The Server fixture is shared by the "Server" collection.
 * InitializeAsync points HWVIEWER_DATA at a fresh temp folder before starting the app, and
 * DisposeAsync stops the app and deletes that folder. Each test class instance gets its client
 * from ClientFor, which points HWVIEWER_SERVER at the running app's first URL. It also removes the
 * stored access token, so every test starts signed out.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataLayer.Services;
using DataLayerPCL;
using Microsoft.AspNetCore.Builder;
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
        /// <summary>
        /// The 30-second limit covers every request in one test. xUnit makes a new class instance
        /// per test, so the countdown starts afresh for each one.
        /// </summary>
        private readonly CancellationToken _ct = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

        public ServerClientTests(Server server)
        {
            _client = Server.ClientFor(server.App);
            // The token is removed after the client is made, so each test starts without a login
            // whatever an earlier test stored.
            CrossSecureStorage.Current.DeleteKey(WareHouseHttpServiceClient.AccessTokenKey);
        }

        [Fact]
        public async Task SignUpAnswersTheServersFieldErrorsAndThenLetsTheNewAccountIn()
        {
            // The sample data already holds this email and "short" fails the password rule, so one
            // response carries one error per field, checked below.
            RequestResponse refused = await _client.SignUpAsync(_ct, DataConverter.SerializeRegistrationData(Email, "short"));
            var errors = DataConverter.DeserializeRegistrationResponse(refused.json_content);

            Assert.Equal(RequestStatus.InvalidData, refused.ret_code);
            Assert.Equal("A user with that email already exists.", errors.email[0]);
            Assert.Contains("at least 8 characters", errors.password[0]);

            RequestResponse made = await _client.SignUpAsync(_ct, DataConverter.SerializeRegistrationData("new@example.com", "NewUser2024"));
            Assert.Equal(RequestStatus.Success, made.ret_code);
            // ReceiveAccessToken returns only the status. The token it stores is what lets
            // ReceiveDevicesAsync succeed for the new account, which owns no devices yet.
            Assert.Equal(RequestStatus.Success, await _client.ReceiveAccessToken(_ct, "new@example.com", "NewUser2024"));
            Assert.Empty((await _client.ReceiveDevicesAsync(_ct)).content);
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
                // Port 0 lets the OS pick a free port, and the actual address is read back from
                // app.Urls after start. Logging at Warning keeps request logs out of the test
                // output.
                WebApplication app = WarehouseServer.Program.BuildApp(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning", data });
                await app.StartAsync();
                return app;
            }

            // The client takes the server's address from the setting when it is made.
            public static WareHouseHttpServiceClient ClientFor(WebApplication app)
            {
                // The setting is process-wide, so the address from the latest ClientFor call is
                // the one every client made afterwards reads.
                Environment.SetEnvironmentVariable("HWVIEWER_SERVER", app.Urls.First());
                return new WareHouseHttpServiceClient();
            }

            public async Task InitializeAsync()
            {
                string folder = Path.Combine(Path.GetTempPath(), "hwviewer-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                // Set before the app starts and before any client exists, so the secure storage
                // writes into the fresh folder.
                Environment.SetEnvironmentVariable("HWVIEWER_DATA", folder);
                App = await StartAsync();
            }

            public async Task DisposeAsync()
            {
                await App.DisposeAsync();
                // The folder is read back from the setting rather than kept in a field, so the
                // setting must still name the folder made in InitializeAsync.
                Directory.Delete(Environment.GetEnvironmentVariable("HWVIEWER_DATA"), true);
            }
        }
    }
}
