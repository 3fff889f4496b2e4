namespace IXSALIA.Plus7.Model.BackendSync
{
    /// <summary>
    /// Close codes the backend sends when it refuses a sync websocket connection. The values are
    /// cast to WebSocketCloseStatus and sent as close codes, so they lie in the range 4000 to 4999
    /// that RFC 6455 leaves to applications.
    /// </summary>
    public enum BackendWebsocketStatusCodeType
    {
        /// <summary>
        /// The request carried no API key header.
        /// </summary>
        MissingApiKeyHttpHeader = 4000,

        /// <summary>
        /// The API key does not match the configured one, or none is configured.
        /// </summary>
        WrongApiKey = 4001
    }
}
