/*
 * Asks the backend at the configured base URI for the Plus6 sync connection state and turns the
 * answer into a disconnect reason. Transport failures map to a reason taken from the underlying
 * WebException status, or to Indeterminate. Timeouts also map to Indeterminate, and non-success or
 * unreadable replies map to OtherServerIsAvailable. A readable reply is translated from its
 * connection status, with Connected becoming None.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.Plus6Utils.Plus6SyncInfo
{
    /// <summary>
    ///     Retrieves information about the connection state of the plus6 syncing service.
    /// </summary>
    public class Plus6SyncInfoClient
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<Plus6SyncInfoClient>();

        /// <summary>
        /// Base address that GetRequestUri resolves the relative API path against.
        /// </summary>
        private readonly Uri calvemexWebBackendUrl;

        public Plus6SyncInfoClient(Uri calvemexWebBackendUrl)
        {
            this.calvemexWebBackendUrl = calvemexWebBackendUrl;
        }

        public async Task<ReasonForDisconnectedPlus6SyncServiceType> GetReasonForDisconnectedPlus6SyncService(
            CancellationToken cancellationToken = default)
        {
            var uri = GetRequestUri();
            logger.Debug($"try to get plus6 sync status with uri: GET {uri.AbsolutePath}");
            // A new HttpClient is created and disposed on every call, so no connection state is
            // shared between calls.
            using var client = new HttpClient();
            // A five-second timeout keeps a backend that does not answer from blocking the caller;
            // it surfaces as the TaskCanceledException handled below.
            client.Timeout = TimeSpan.FromSeconds(5);
            HttpResponseMessage responseMessage;
            try
            {
                responseMessage = await client.GetAsync(uri, HttpCompletionOption.ResponseContentRead, cancellationToken);
            }
            catch (HttpRequestException e)
            {
                logger.Debug("cannot get plus6 sync info from Calvemex Web backend via http call", e);
                if (e.InnerException is WebException wex)
                {
                    logger.Debug(
                        $"status code of web exception: {EnumUtils.GetNameOfValue(wex.Status)}");
                    // The cast maps by numeric value, so the reason enum's values must match
                    // WebExceptionStatus for the result to carry the right meaning.
                    return (ReasonForDisconnectedPlus6SyncServiceType) wex.Status;
                }

                // Used when the failure carries no WebException.
                return ReasonForDisconnectedPlus6SyncServiceType.Indeterminate;
            }
            catch (TaskCanceledException e) when (!cancellationToken.IsCancellationRequested)
            {
                // The filter separates a timeout from caller cancellation: when the caller's token
                // was cancelled, the exception is not caught and propagates.
                logger.Debug("plus6 sync info request to Calvemex Web backend timed out", e);
                return ReasonForDisconnectedPlus6SyncServiceType.Indeterminate;
            }

            // Any non-2xx reply means something answered at that address, hence
            // OtherServerIsAvailable rather than a connection failure.
            if (!responseMessage.IsSuccessStatusCode)
            {
                return ReasonForDisconnectedPlus6SyncServiceType.OtherServerIsAvailable;
            }

            var responseContent = await responseMessage.Content.ReadAsStringAsync();
            Plus6SyncInfoDto plus6SyncInfo;
            try
            {
                // Content that is not valid JSON for the DTO is treated like a non-success reply.
                plus6SyncInfo = JsonConvert.DeserializeObject<Plus6SyncInfoDto>(responseContent);
            }
            catch (Exception e)
            {
                logger.Debug($"could not deserialize expected plus6 sync info, content = {responseContent}", e);
                return ReasonForDisconnectedPlus6SyncServiceType.OtherServerIsAvailable;
            }

            switch (plus6SyncInfo.ConnectionStatus)
            {
                case Plus6SyncConnectionStatusType.Connected:
                    return ReasonForDisconnectedPlus6SyncServiceType.None;
                case Plus6SyncConnectionStatusType.Disconnected:
                    return ReasonForDisconnectedPlus6SyncServiceType.Indeterminate;
                case Plus6SyncConnectionStatusType.AuthenticationFailed:
                    return ReasonForDisconnectedPlus6SyncServiceType.AuthenticationFailed;
                case Plus6SyncConnectionStatusType.SyncIsDeactivated:
                    return ReasonForDisconnectedPlus6SyncServiceType.SyncIsDeactivated;
                default:
                    // A connection status outside the four handled values throws instead of being
                    // mapped.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Standard relative-URI resolution applies: when the base path lacks a trailing slash, its
        /// last segment is replaced instead of extended.
        /// </summary>
        private Uri GetRequestUri()
        {
            return new Uri(calvemexWebBackendUrl, "api/info/plus6-sync");
        }
    }
}
