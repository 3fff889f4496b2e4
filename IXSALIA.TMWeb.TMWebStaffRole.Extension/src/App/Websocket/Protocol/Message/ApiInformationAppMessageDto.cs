namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message
{
	/// <summary>
	/// First message of every connection: the app API version ("major.minor").
	/// </summary>
	public class ApiInformationAppMessageDto : AppMessageDto
	{
		public ApiInformationAppMessageDto() : base(AppMessageType.ApiInformation)
		{
		}

		public string ApiVersion { get; set; }
	}
}
