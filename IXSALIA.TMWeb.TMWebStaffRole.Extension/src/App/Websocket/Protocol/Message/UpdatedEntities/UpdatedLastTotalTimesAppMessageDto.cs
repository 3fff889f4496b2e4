/*
 * Wraps the updated last total times in a message whose base constructor sets the Type that
 * AppMessageJsonConverter maps back to this class.
 */
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message.UpdatedEntities
{
	public class UpdatedLastTotalTimesAppMessageDto : AppMessageDto
	{
		public UpdatedLastTotalTimesAppMessageDto(UpdatedLastTotalTimesAppModel data) : base(AppMessageType.UpdatedLastTotalTimes)
		{
			Data = data;
		}

		public UpdatedLastTotalTimesAppModel Data { get; }
	}
}
