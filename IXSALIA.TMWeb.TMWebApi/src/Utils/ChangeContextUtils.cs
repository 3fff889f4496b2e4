using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.ChangeContext;

namespace IXSALIA.TMWeb.TMWebApi.Utils
{
	public static class ChangeContextUtils
	{
		/// <summary>
		/// The context the change history entries of a change the controller's request makes get: its signed-in user and the
		/// given reason; a change without a reason gets an empty one (the change context takes no null reason).
		/// </summary>
		public static CurrentChangeContextDto GenerateCurrentChangeContextDto(TMWebBaseController controller, string reasonOfChange = null)
		{
			return new CurrentChangeContextDto
			{
				UserId = controller.GetUserId(),
				ReasonOfChange = reasonOfChange ?? string.Empty
			};
		}
	}
}
