using System.Runtime.Serialization;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// A calendar day in an answer.
	/// </summary>
	[DataContract]
	public class GetDateBindingModel : MinimumDateBindingModel
	{
		public GetDateBindingModel()
		{
		}

		public GetDateBindingModel(Date date) : base(date)
		{
		}
	}
}
