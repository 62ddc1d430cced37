// Replaces the maker's data server: accounts, tokens and the rules the server applies to them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace WarehouseServer
{
    /// <summary>
    /// Everything the server holds, loaded from a JSON file at start and kept in memory. Accounts
    /// made by sign-up and issued tokens live until the server stops.
    /// </summary>
    public class WarehouseStore
    {
        private static readonly Regex _emailForm = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        private static readonly JsonNodeOptions _nodeOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        private readonly object _lock = new object();
        private readonly List<Account> _accounts = new List<Account>();
        private readonly Dictionary<string, Account> _tokens = new Dictionary<string, Account>();
        private JsonObject _appVersion = new JsonObject();

        public static WarehouseStore Load(string path)
        {
            var root = JsonNode.Parse(File.ReadAllText(path), _nodeOptions).AsObject();
            var store = new WarehouseStore();
            if (root["app_version"] is JsonObject version)
                store._appVersion = version;

            foreach (JsonObject item in root["accounts"]?.AsArray() ?? new JsonArray())
            {
                var account = new Account
                {
                    Email = (string)item["email"],
                    Password = (string)item["password"]
                };
                account.Devices.AddRange(Records(item["devices"]));
                account.Licenses.AddRange(Records(item["licenses"]));
                ByDevice(item["activities"], account.Activities);
                ByDevice(item["attachments"], account.Attachments);
                ByDevice(item["locations"], account.Locations);
                foreach (var pair in item["files"]?.AsObject() ?? new JsonObject())
                    account.Files[long.Parse(pair.Key, CultureInfo.InvariantCulture)] = Convert.FromBase64String((string)pair.Value);
                store._accounts.Add(account);
            }
            return store;
        }

        public JsonObject AppVersion => (JsonObject)_appVersion.DeepClone();

        /// <summary>
        /// Makes an account, or answers the field errors that stop it, keyed by field name.
        /// </summary>
        public JsonObject SignUp(string email, string password)
        {
            var emailErrors = new JsonArray();
            var passwordErrors = new JsonArray();
            email = email?.Trim() ?? string.Empty;
            password ??= string.Empty;

            if (email.Length == 0)
                emailErrors.Add("This field may not be blank.");
            else if (!_emailForm.IsMatch(email))
                emailErrors.Add("Enter a valid email address.");

            if (password.Length < 8)
                passwordErrors.Add("Password must contain at least 8 characters.");
            if (password.Any(char.IsWhiteSpace))
                passwordErrors.Add("Password must not contain spaces.");

            lock (_lock)
            {
                if (emailErrors.Count == 0 && FindByEmail(email) != null)
                    emailErrors.Add("A user with that email already exists.");

                var errors = new JsonObject();
                if (emailErrors.Count > 0)
                    errors["email"] = emailErrors;
                if (passwordErrors.Count > 0)
                    errors["password"] = passwordErrors;
                if (errors.Count > 0)
                    return errors;

                _accounts.Add(new Account { Email = email, Password = password });
                return null;
            }
        }

        /// <summary>
        /// A new token for the right e-mail and password, else null.
        /// </summary>
        public string IssueToken(string email, string password)
        {
            lock (_lock)
            {
                Account account = FindByEmail(email?.Trim());
                if (account == null || password == null || account.Password != password)
                    return null;

                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
                _tokens[token] = account;
                return token;
            }
        }

        public bool Revoke(string token)
        {
            lock (_lock)
            {
                return token != null && _tokens.Remove(token);
            }
        }

        public Account FindByToken(string token)
        {
            lock (_lock)
            {
                return token != null && _tokens.TryGetValue(token, out Account account) ? account : null;
            }
        }

        /// <summary>
        /// The licences an account is shown. This server never grants a viewer licence: any
        /// IsViewerLicense but absent or false makes one, and each is served as expired, its term
        /// over, whatever the file says.
        /// </summary>
        public static IEnumerable<JsonObject> ServedLicenses(Account account)
        {
            DateTime now = DateTime.UtcNow;
            foreach (JsonObject licence in account.Licenses)
            {
                var kind = licence["IsViewerLicense"];
                if (kind == null || kind is JsonValue v && v.TryGetValue(out bool b) && !b)
                {
                    yield return licence;
                    continue;
                }

                var served = (JsonObject)licence.DeepClone();
                served["IsViewerLicense"] = true;
                served["IsExpired"] = true;
                string until = licence["ValidThrough"] is JsonValue u && u.TryGetValue(out string s) ? s : null;
                if (!DateTime.TryParse(until, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime end)
                    || end >= now)
                {
                    served["ValidThrough"] = now.AddDays(-1).ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                }
                yield return served;
            }
        }

        public static long IdOf(JsonObject record) => (long)record["ID"];

        private static List<JsonObject> Records(JsonNode list)
        {
            return (list?.AsArray() ?? new JsonArray()).Cast<JsonObject>().OrderBy(IdOf).ToList();
        }

        // Lists keyed by the ID of the device they came from.
        private static void ByDevice(JsonNode lists, Dictionary<long, List<JsonObject>> into)
        {
            foreach (var pair in lists?.AsObject() ?? new JsonObject())
                into[long.Parse(pair.Key, CultureInfo.InvariantCulture)] = Records(pair.Value);
        }

        private Account FindByEmail(string email)
        {
            return _accounts.FirstOrDefault(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
        }
    }
}
