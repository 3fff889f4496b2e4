/*
 * Carries updated staff leave information as Data; the base constructor tags it
 * UpdatedStaffLeaveInformation, the key under which the converter's table finds this class.
 */
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message.UpdatedEntities
{
	public class UpdatedStaffLeaveInformationAppMessageDto : AppMessageDto
	{
		public UpdatedStaffLeaveInformationAppMessageDto(UpdatedStaffLeaveInformationAppModel data) : base(AppMessageType.UpdatedStaffLeaveInformation)
		{
			Data = data;
		}

		public UpdatedStaffLeaveInformationAppModel Data { get; }
	}
}
