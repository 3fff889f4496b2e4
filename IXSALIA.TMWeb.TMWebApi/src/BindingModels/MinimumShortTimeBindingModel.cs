using System.Runtime.Serialization;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// A time of day in hours and minutes in an answer.
	/// </summary>
	[DataContract]
	public class MinimumShortTimeBindingModel
	{
		public MinimumShortTimeBindingModel()
		{
		}

		public MinimumShortTimeBindingModel(Time time)
		{
			Hour = time.Hour;
			Minute = time.Minute;
		}

		[DataMember(Name = nameof(Hour))]
		public int Hour { get; set; }

		[DataMember(Name = nameof(Minute))]
		public int Minute { get; set; }
	}
}
