/*
 * Sends updated staff data to the app as Data, tagged UpdatedStaff by the base constructor so the
 * converter resolves this class.
 */
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message.UpdatedEntities
{
	public class UpdatedStaffAppMessageDto : AppMessageDto
	{
		public UpdatedStaffAppMessageDto(UpdatedStaffAppModel data) : base(AppMessageType.UpdatedStaff)
		{
			Data = data;
		}

		public UpdatedStaffAppModel Data { get; }
	}
}
