using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebModel.User.Interface
{
	/// <summary>
	/// This interface defines the minimum set of properties
	/// that are chosen for model, used in the API controllers
	/// which are responsible for managing the users.
	/// </summary>
	public interface ITMWebUser
    {
		/// <summary>
		/// Id has only a getter, so API models cannot change a user's identity.
		/// </summary>
		long Id { get; }
		string UserName { get; set; }
	}
}
