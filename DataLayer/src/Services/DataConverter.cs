using DataLayer.Models.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DataLayer.Services
{
    /// <summary>
    /// Turns the data exchanged with the server into JSON and back.
    /// </summary>
    public static class DataConverter
    {
        public static string SerializeRegistrationData(string email, string password)
        {
            return new JObject { ["email"] = email, ["password"] = password }.ToString(Formatting.None);
        }

        /// <summary>
        /// The field errors of a refused sign-up; an answer that is not such an object gives an
        /// empty response, so the page falls back to its general message.
        /// </summary>
        public static JsonSignUpResponse DeserializeRegistrationResponse(string json)
        {
            return Deserialize<JsonSignUpResponse>(json) ?? new JsonSignUpResponse();
        }

        /// <summary>
        /// The latest version of the app, or null when the answer cannot be read.
        /// </summary>
        public static JsonAppVersionResponse DeserializeAppVersionResponse(string json)
        {
            return Deserialize<JsonAppVersionResponse>(json);
        }

        private static T Deserialize<T>(string json) where T : class
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
