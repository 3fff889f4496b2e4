/*
 * Captures the user agent, host address and host name of the upgrading HTTP request, so a
 * connection can be described in logs by ToString.
 */
using System.Web;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket
{
	public class WebSocketAppConnectionClientInformation
	{
		#region constructors

		public WebSocketAppConnectionClientInformation(HttpRequest httpRequest)
		{
			ImportHttpRequest(httpRequest);
		}

		#endregion constructors

		#region properties

		public string UserAgent { get; set; }
		public string UserHostAddress { get; set; }
		public string UserHostName { get; set; }

		#endregion properties

		#region methods

		private void ImportHttpRequest(HttpRequest httpRequest)
		{
			CheckUtils.EnsureNotNull(httpRequest);

			// Null request values become empty strings, so these properties are not null after
			// construction unless they are set to null later through their public setters.
			UserAgent = httpRequest.UserAgent ?? string.Empty;
			UserHostAddress = httpRequest.UserHostAddress ?? string.Empty;
			UserHostName = httpRequest.UserHostName ?? string.Empty;
		}

		public override string ToString()
		{
			return $"user agent = {UserAgent}, user host address = {UserHostAddress}, user host name = {UserHostName}";
		}

		#endregion methods
	}
}
