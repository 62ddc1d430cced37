// Replaces the maker's data server: the HTTP face of WarehouseStore.
// Start: WarehouseServer --urls http://127.0.0.1:5080 sample-data.json
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace WarehouseServer
{
    public static class Program
    {
        // Records in one page when the request names no limit.
        private const int PageSize = 20;

        public static int Main(string[] args)
        {
            WebApplication app = BuildApp(args);
            if (app == null)
            {
                Console.Error.WriteLine("usage: WarehouseServer --urls http://127.0.0.1:5080 <data.json>");
                return 2;
            }
            app.Run();
            return 0;
        }

        /// <summary>
        /// The server for these arguments: host options such as --urls, and the path of the data
        /// file (the argument that is no option and no option's value). Null without a data file.
        /// </summary>
        public static WebApplication BuildApp(string[] args)
        {
            string dataFile = null;
            var hostArgs = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("--") && !args[i].Contains('=') && i + 1 < args.Length)
                {
                    hostArgs.Add(args[i]);
                    hostArgs.Add(args[++i]);
                }
                else if (args[i].StartsWith("-"))
                    hostArgs.Add(args[i]);
                else
                    dataFile = args[i];
            }
            if (dataFile == null)
                return null;

            WarehouseStore store = WarehouseStore.Load(dataFile);
            WebApplicationBuilder builder = WebApplication.CreateBuilder(hostArgs.ToArray());
            // One line a request is more than a reader of the console needs.
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            WebApplication app = builder.Build();
            Map(app, store);
            return app;
        }

        private static void Map(WebApplication app, WarehouseStore store)
        {
            app.MapGet("/api/version", () => Json(store.AppVersion));

            app.MapPost("/api/signup", (JsonObject body) =>
            {
                JsonObject errors = store.SignUp((string)body["email"], (string)body["password"]);
                return errors == null ? Json(new JsonObject(), StatusCodes.Status201Created) : Json(errors, StatusCodes.Status400BadRequest);
            });

            // Wrong credentials answer 400, as a bad request; 401 is kept for a refused token.
            app.MapPost("/api/token", (JsonObject body) =>
            {
                string token = store.IssueToken((string)body["email"], (string)body["password"]);
                return token == null
                    ? Json(new JsonObject { ["error"] = "invalid_grant" }, StatusCodes.Status400BadRequest)
                    : Json(new JsonObject { ["access_token"] = token, ["token_type"] = "Bearer" });
            });

            app.MapPost("/api/token/revoke", (HttpRequest request) =>
                store.Revoke(TokenOf(request)) ? Results.NoContent() : Results.Unauthorized());

            app.MapGet("/api/devices", (HttpRequest request) =>
                WithAccount(store, request, account => Page(request, account.Devices)));

            app.MapGet("/api/licenses", (HttpRequest request) =>
                WithAccount(store, request, account => Page(request, WarehouseStore.ServedLicenses(account))));

            app.MapGet("/api/devices/{device:long}/activities", (HttpRequest request, long device) =>
                WithAccount(store, request, account => OfDevice(request, account, account.Activities, device)));

            app.MapGet("/api/devices/{device:long}/attachments", (HttpRequest request, long device) =>
                WithAccount(store, request, account => OfDevice(request, account, account.Attachments, device)));

            app.MapGet("/api/devices/{device:long}/locations", (HttpRequest request, long device) =>
                WithAccount(store, request, account => OfDevice(request, account, account.Locations, device)));

            app.MapGet("/api/attachments/{id:long}", (HttpRequest request, long id) =>
                WithAccount(store, request, account => account.Files.TryGetValue(id, out byte[] data)
                    ? Results.Bytes(data, "application/octet-stream")
                    : Results.NotFound()));
        }

        // A request without a live token is refused before it reaches any account's data.
        private static IResult WithAccount(WarehouseStore store, HttpRequest request, Func<Account, IResult> read)
        {
            Account account = store.FindByToken(TokenOf(request));
            return account == null ? Results.Unauthorized() : read(account);
        }

        private static string TokenOf(HttpRequest request)
        {
            string header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.Ordinal) ? header.Substring(7).Trim() : null;
        }

        // Only the account's own devices can be asked for; another's device is not found.
        private static IResult OfDevice(HttpRequest request, Account account, Dictionary<long, List<JsonObject>> byDevice, long device)
        {
            if (!account.Devices.Any(d => WarehouseStore.IdOf(d) == device))
                return Results.NotFound();
            return Page(request, byDevice.TryGetValue(device, out var records) ? records : new List<JsonObject>());
        }

        /// <summary>
        /// One page of records with IDs above ?after=, at most ?limit= of them, in ID order; next
        /// is the address of the following page, or null on the last one.
        /// </summary>
        private static IResult Page(HttpRequest request, IEnumerable<JsonObject> records)
        {
            long after = long.TryParse(request.Query["after"], out long a) ? a : long.MinValue;
            int limit = int.TryParse(request.Query["limit"], out int l) && l > 0 ? l : PageSize;

            List<JsonObject> rest = records.Where(r => WarehouseStore.IdOf(r) > after).ToList();
            List<JsonObject> page = rest.Take(limit).ToList();
            string next = null;
            if (rest.Count > page.Count)
            {
                string last = WarehouseStore.IdOf(page[page.Count - 1]).ToString(CultureInfo.InvariantCulture);
                next = $"{request.Scheme}://{request.Host}{request.PathBase}{request.Path}?after={last}&limit={limit}";
            }

            var results = new JsonArray();
            foreach (JsonObject record in page)
                results.Add(record.DeepClone());
            return Json(new JsonObject { ["count"] = rest.Count, ["next"] = next, ["results"] = results });
        }

        private static IResult Json(JsonNode body, int status = StatusCodes.Status200OK)
        {
            return Results.Text(body.ToJsonString(), "application/json", null, status);
        }
    }
}
