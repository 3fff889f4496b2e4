using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Selection
{
	/// <summary>
	/// Selects the days from a first to a last date.
	/// </summary>
	[DataContract]
	public class SingleDatesTimeFrameSelection : PostDateFrameBindingModel
	{
	}
}
