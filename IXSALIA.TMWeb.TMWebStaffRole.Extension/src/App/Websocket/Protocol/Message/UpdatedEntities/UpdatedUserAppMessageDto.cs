/*
 * Sends the reduced user data to the app as Data, tagged UpdatedUser by the base constructor so
 * the converter resolves this class.
 */
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message.UpdatedEntities
{
	public class UpdatedUserAppMessageDto : AppMessageDto
	{
		public UpdatedUserAppMessageDto(UpdatedUserAppModel data) : base(AppMessageType.UpdatedUser)
		{
			Data = data;
		}

		public UpdatedUserAppModel Data { get; }
	}
}
