using System.Runtime.Serialization;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// The days from the first to the last date (both included) in an answer.
	/// </summary>
	[DataContract]
	public class GetDateFrameBindingModel
	{
		public GetDateFrameBindingModel()
		{
		}

		public GetDateFrameBindingModel(IDateFrame dateFrame)
		{
			FirstDate = new GetDateBindingModel(dateFrame.FirstDate);
			LastDate = new GetDateBindingModel(dateFrame.LastDate);
		}

		[DataMember(Name = nameof(FirstDate))]
		public GetDateBindingModel FirstDate { get; set; }

		[DataMember(Name = nameof(LastDate))]
		public GetDateBindingModel LastDate { get; set; }
	}
}
