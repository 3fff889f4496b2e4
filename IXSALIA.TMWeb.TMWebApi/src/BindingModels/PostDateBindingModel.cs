using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// A calendar day in a request body.
	/// </summary>
	[DataContract]
	public class PostDateBindingModel : MinimumDateBindingModel
	{
	}
}
