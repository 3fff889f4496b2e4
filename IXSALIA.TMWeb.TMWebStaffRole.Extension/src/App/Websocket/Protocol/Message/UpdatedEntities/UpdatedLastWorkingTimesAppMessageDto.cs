/*
 * Carries the updated last working times as Data; the base constructor fixes the Type to
 * UpdatedLastWorkingTimes, which the converter's table maps to this class.
 */
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message.UpdatedEntities
{
	public class UpdatedLastWorkingTimesAppMessageDto : AppMessageDto
	{
		public UpdatedLastWorkingTimesAppMessageDto(UpdatedLastWorkingTimesAppModel data) : base(AppMessageType.UpdatedLastWorkingTimes)
		{
			Data = data;
		}

		public UpdatedLastWorkingTimesAppModel Data { get; }
	}
}
