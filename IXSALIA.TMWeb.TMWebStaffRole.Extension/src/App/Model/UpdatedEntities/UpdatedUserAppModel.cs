/*
 * Takes only the id and user name of a user, so no other user data reaches the app.
 */
using IXSALIA.TMWeb.TMWebModel.User;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities
{
	public class UpdatedUserAppModel
	{
		public UpdatedUserAppModel(UserDto user)
		{
			Id = user.Id;
			UserName = user.UserName;
		}

		public long Id { get; }
		public string UserName { get; }
	}
}
