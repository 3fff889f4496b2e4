/*
 * Although its type is named UpdatedTimeAccountInformation, the message carries the current
 * month's time account overview as Data; the base constructor sets that Type for the converter's
 * lookup.
 */
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message.UpdatedEntities
{
	public class UpdatedTimeAccountInformationAppMessageDto : AppMessageDto
	{
		public UpdatedTimeAccountInformationAppMessageDto(UpdatedTimeAccountOverviewForCurrentMonthAppModel data) : base(AppMessageType.UpdatedTimeAccountInformation)
		{
			Data = data;
		}

		public UpdatedTimeAccountOverviewForCurrentMonthAppModel Data { get; }
	}
}
