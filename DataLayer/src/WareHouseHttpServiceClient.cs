using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DataLayer.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.SecureStorage;

namespace DataLayerPCL
{
    /// <summary>
    /// The app's client of the data server. The address comes from HWVIEWER_SERVER (default
    /// http://127.0.0.1:5080/); the access token is kept in secure storage, so it outlives the
    /// process and the background sync reads the one the login stored. Every call answers a
    /// RequestStatus instead of throwing, except on cancellation.
    /// </summary>
    public class WareHouseHttpServiceClient
    {
        public const string AccessTokenKey = "access_token";
        private const string DefaultServer = "http://127.0.0.1:5080/";

        private readonly HttpClient _http;

        public WareHouseHttpServiceClient()
        {
            string address = Environment.GetEnvironmentVariable("HWVIEWER_SERVER");
            if (string.IsNullOrEmpty(address))
                address = DefaultServer;
            if (!address.EndsWith("/"))
                address += "/";
            _http = new HttpClient { BaseAddress = new Uri(address), Timeout = TimeSpan.FromSeconds(30) };
        }

        /// <summary>
        /// Logs in and keeps the token the server issues. Wrong credentials answer InvalidData
        /// and leave the stored token as it was.
        /// </summary>
        public async Task<RequestStatus> ReceiveAccessToken(CancellationToken ct, string email, string password)
        {
            // The token request carries the same two fields as a sign-up.
            string json = DataConverter.SerializeRegistrationData(email, password);
            RequestResponse response = await SendAsync(HttpMethod.Post, "api/token", json, false, ct).ConfigureAwait(false);
            if (response.ret_code != RequestStatus.Success)
                return response.ret_code;

            string token = (string)Parse(response.json_content)?["access_token"];
            if (string.IsNullOrEmpty(token))
                return RequestStatus.InvalidData;
            CrossSecureStorage.Current.SetValue(AccessTokenKey, token);
            return RequestStatus.Success;
        }

        /// <summary>
        /// Asks for a new account. A refusal answers InvalidData with the field errors in
        /// json_content.
        /// </summary>
        public Task<RequestResponse> SignUpAsync(CancellationToken ct, string json)
        {
            return SendAsync(HttpMethod.Post, "api/signup", json, false, ct);
        }

        /// <summary>
        /// Tells the server the token is no longer used, then forgets it; the token is forgotten
        /// even when the server cannot be reached, so a logout always completes.
        /// </summary>
        public async Task RevokeAccessToken()
        {
            if (!CrossSecureStorage.Current.HasKey(AccessTokenKey))
                return;
            await SendAsync(HttpMethod.Post, "api/token/revoke", null, true, CancellationToken.None).ConfigureAwait(false);
            CrossSecureStorage.Current.DeleteKey(AccessTokenKey);
        }

        public Task<RequestResponse> ReceiveCurrentVersionInfoAsync()
        {
            return SendAsync(HttpMethod.Get, "api/version", null, false, CancellationToken.None);
        }

        /// <summary>
        /// All the account's devices, one JSON record each in content.
        /// </summary>
        public Task<RequestResponse> ReceiveDevicesAsync(CancellationToken ct)
        {
            return ReceiveAllAsync("api/devices", ct);
        }

        /// <summary>
        /// All the account's licences, one JSON record each in content.
        /// </summary>
        public Task<RequestResponse> ReceiveLicensesAsync(CancellationToken ct)
        {
            return ReceiveAllAsync("api/licenses", ct);
        }

        /// <summary>
        /// The first page of a device's activities with IDs above afterId; next_url is set while
        /// more follow (see ReceiveNextPageAsync).
        /// </summary>
        public Task<RequestResponse> ReceiveActivitiesAsync(CancellationToken ct, long deviceId, long afterId)
        {
            return ReceivePageAsync(FormattableString.Invariant($"api/devices/{deviceId}/activities?after={afterId}"), new RequestResponse(), ct);
        }

        /// <summary>
        /// The first page of the records of a device's attachment files with IDs above afterId,
        /// paged as the activities; DownloadAttachmentAsync fetches a file.
        /// </summary>
        public Task<RequestResponse> ReceiveAttachmentsAsync(CancellationToken ct, long deviceId, long afterId)
        {
            return ReceivePageAsync(FormattableString.Invariant($"api/devices/{deviceId}/attachments?after={afterId}"), new RequestResponse(), ct);
        }

        /// <summary>
        /// The first page of a device's locations with IDs above afterId, paged as the activities.
        /// </summary>
        public Task<RequestResponse> ReceiveLocationsAsync(CancellationToken ct, long deviceId, long afterId)
        {
            return ReceivePageAsync(FormattableString.Invariant($"api/devices/{deviceId}/locations?after={afterId}"), new RequestResponse(), ct);
        }

        /// <summary>
        /// Reads the page at response.next_url and adds its records to response.content.
        /// </summary>
        public Task<RequestResponse> ReceiveNextPageAsync(CancellationToken ct, RequestResponse response)
        {
            return ReceivePageAsync(response.next_url, response, ct);
        }

        /// <summary>
        /// Saves an attachment's file at path; a file that fails half-way is removed.
        /// </summary>
        public async Task<RequestStatus> DownloadAttachmentAsync(CancellationToken ct, long attachmentId, string path)
        {
            string url = FormattableString.Invariant($"api/attachments/{attachmentId}");
            RequestResponse response = await SendAsync(HttpMethod.Get, url, null, true, ct, path).ConfigureAwait(false);
            if (response.ret_code != RequestStatus.Success && File.Exists(path))
                File.Delete(path);
            return response.ret_code;
        }

        private async Task<RequestResponse> ReceiveAllAsync(string url, CancellationToken ct)
        {
            RequestResponse response = await ReceivePageAsync(url, new RequestResponse(), ct).ConfigureAwait(false);
            while (response.ret_code == RequestStatus.Success && !string.IsNullOrEmpty(response.next_url))
                await ReceiveNextPageAsync(ct, response).ConfigureAwait(false);
            return response;
        }

        // A page is {"count", "next", "results": [records]}; next is null on the last page.
        private async Task<RequestResponse> ReceivePageAsync(string url, RequestResponse into, CancellationToken ct)
        {
            RequestResponse page = await SendAsync(HttpMethod.Get, url, null, true, ct).ConfigureAwait(false);
            into.ret_code = page.ret_code;
            into.json_content = page.json_content;
            into.next_url = string.Empty;
            if (page.ret_code != RequestStatus.Success)
                return into;

            JObject body = Parse(page.json_content);
            if (!(body?["results"] is JArray results))
            {
                into.ret_code = RequestStatus.InvalidData;
                return into;
            }
            foreach (JToken record in results)
                into.AddContent(record.ToString(Formatting.None));
            into.rec_counter += results.Count;
            into.next_url = (string)body["next"] ?? string.Empty;
            return into;
        }

        /// <summary>
        /// Sends one request and answers its status with the body in json_content, or with the
        /// body saved at saveTo. Calls that need the token answer NeedLogin without one.
        /// </summary>
        private async Task<RequestResponse> SendAsync(HttpMethod method, string url, string json, bool withToken, CancellationToken ct, string saveTo = null)
        {
            try
            {
                using (var request = new HttpRequestMessage(method, url))
                {
                    if (withToken)
                    {
                        string token = CrossSecureStorage.Current.GetValue(AccessTokenKey);
                        if (string.IsNullOrEmpty(token))
                            return new RequestResponse(RequestStatus.NeedLogin);
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    }
                    if (json != null)
                        request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                    using (HttpResponseMessage answer = await _http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false))
                    {
                        var response = new RequestResponse(StatusOf(answer.StatusCode));
                        if (saveTo != null && response.ret_code == RequestStatus.Success)
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(saveTo)));
                            using (Stream file = File.Create(saveTo))
                                await answer.Content.CopyToAsync(file).ConfigureAwait(false);
                        }
                        else
                            response.json_content = await answer.Content.ReadAsStringAsync().ConfigureAwait(false);
                        return response;
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                return new RequestResponse(IsOffline(ex) ? RequestStatus.ErrorNoInternetConnection : RequestStatus.ServiceUnavailable);
            }
            catch (IOException) when (!ct.IsCancellationRequested)
            {
                // The connection broke while the body was read.
                return new RequestResponse(RequestStatus.ServiceUnavailable);
            }
            catch (TaskCanceledException) when (!ct.IsCancellationRequested)
            {
                // The client's timeout, not the caller's cancellation.
                return new RequestResponse(RequestStatus.ServiceUnavailable);
            }
        }

        private static RequestStatus StatusOf(HttpStatusCode code)
        {
            int value = (int)code;
            if (value >= 200 && value < 300)
                return RequestStatus.Success;
            if (code == HttpStatusCode.Unauthorized || code == HttpStatusCode.Forbidden)
                return RequestStatus.NeedLogin;
            if (value >= 400 && value < 500)
                return RequestStatus.InvalidData;
            return RequestStatus.ServiceUnavailable;
        }

        // No route or no name lookup means this device is offline; a refused or dropped
        // connection means the server is not answering.
        private static bool IsOffline(Exception ex)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (e is SocketException socket)
                {
                    switch (socket.SocketErrorCode)
                    {
                        case SocketError.HostNotFound:
                        case SocketError.TryAgain:
                        case SocketError.NetworkDown:
                        case SocketError.NetworkUnreachable:
                        case SocketError.HostUnreachable:
                            return true;
                    }
                }
            }
            return false;
        }

        private static JObject Parse(string json)
        {
            try
            {
                return string.IsNullOrEmpty(json) ? null : JObject.Parse(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
