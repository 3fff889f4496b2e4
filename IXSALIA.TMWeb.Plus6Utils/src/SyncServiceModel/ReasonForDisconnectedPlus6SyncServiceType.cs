namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
	/// <summary>
	/// directs to given reason for disconnected state
	/// </summary>
	public enum ReasonForDisconnectedPlus6SyncServiceType
	{
		/// <summary>
		/// no error, things are fine
		/// </summary>
		Success = 0,

		/// <summary>
		/// a name resolution error occurred during synchronization
		/// </summary>
		NameResolutionFailure,

		/// <summary>
		/// a general connect error occurred during synchronization
		/// </summary>
		ConnectFailure,

		/// <summary>
		/// a general receive error occurred during synchronization
		/// </summary>
		ReceiveFailure,

		/// <summary>
		/// a general send error occurred during synchronization
		/// </summary>
		SendFailure,

		/// <summary>
		/// a problem in the pipeline occurred during synchronization
		/// </summary>
		PipelineFailure,

		/// <summary>
		///  the request was canceled
		/// </summary>
		RequestCanceled,

		/// <summary>
		/// some protocol error occurred
		/// </summary>
		ProtocolError,

		/// <summary>
		/// connection was closed
		/// </summary>
		ConnectionClosed,

		/// <summary>
		/// trust failure, server could not be trusted any more
		/// </summary>
		TrustFailure,

		/// <summary>
		/// error during secure channel connection happened
		/// </summary>
		SecureChannelFailure,

		/// <summary>
		/// protocol error of the server occurred
		/// </summary>
		ServerProtocolViolation,

		/// <summary>
		/// error on keeping connection alive happened
		/// </summary>
		KeepAliveFailure,
		/// <summary>
		/// These members carry on implicitly from KeepAliveFailure (12), so Pending is 13 and
		/// RequestProhibitedByProxy is 20. Inserting or reordering members above here shifts every
		/// following number.
		/// </summary>
		Pending,
		/// <summary>
		/// The order from Success to RequestProhibitedByProxy matches
		/// System.Net.WebExceptionStatus, so the numbers agree only as long as this order stays the
		/// same.
		/// </summary>
		Timeout,
		ProxyNameResolutionFailure,
		UnknownError,
		MessageLengthLimitExceeded,
		CacheEntryNotFound,
		RequestProhibitedByCachePolicy,
		/// <summary>
		/// Must stay below 100, because None is fixed at 100 and the numbers after it
		/// (Indeterminate 101 up to OtherServerIsAvailable 104) follow on implicitly.
		/// </summary>
		RequestProhibitedByProxy,

		/// <summary>
		/// default: at the moment no reason is given
		/// </summary>
		None = 100,

		/// <summary>
		/// no reason can be given
		/// </summary>
		Indeterminate,

		/// <summary>
		/// connection is established but authentication failed
		/// </summary>
		AuthenticationFailed,

		/// <summary>
		/// sync is deactivated on server or client
		/// </summary>
		SyncIsDeactivated,

        /// <summary>
        /// other server is available - for witch there is syncing configured - so this one is disconnected
        /// </summary>
        OtherServerIsAvailable
	}
}
