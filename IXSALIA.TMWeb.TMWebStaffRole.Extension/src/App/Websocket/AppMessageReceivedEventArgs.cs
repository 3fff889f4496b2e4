/*
 * Carries one deserialized app message as the payload of an event, so subscribers receive the
 * incoming message object unchanged.
 */
using System;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket
{
	public class AppMessageReceivedEventArgs : EventArgs
	{
		#region properties

		public AppMessageDto AppMessage { get; }

		#endregion properties

		#region constructors

		public AppMessageReceivedEventArgs(AppMessageDto appMessage)
		{
			AppMessage = appMessage;
		}

		#endregion constructors
	}
}
