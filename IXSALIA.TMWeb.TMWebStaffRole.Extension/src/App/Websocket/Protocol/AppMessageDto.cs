/*
 * Base type of every app message on the websocket: a message type fixed at construction and a
 * message id that the sender fills in, plus a short text form for logging.
 */
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol
{
	public abstract class AppMessageDto
	{
		#region constructors

		protected AppMessageDto(AppMessageType type)
		{
			Type = type;
		}

		#endregion constructors

		#region properties

		public AppMessageType Type { get; }
		public int MessageId { get; set; }

		#endregion properties

		#region methods

		public override string ToString()
		{
			return $"{{Type = {Type.GetNameOfValue()}, MessageId = {MessageId}}}";
		}

		#endregion methods
	}
}
