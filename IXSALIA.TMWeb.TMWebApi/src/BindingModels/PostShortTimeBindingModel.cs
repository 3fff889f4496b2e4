using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// A time of day in hours and minutes in a request body.
	/// </summary>
	[DataContract]
	public class PostShortTimeBindingModel
	{
		[Range(0, 23)]
		[DataMember(Name = nameof(Hour))]
		public int Hour { get; set; }

		[Range(0, 59)]
		[DataMember(Name = nameof(Minute))]
		public int Minute { get; set; }

		public Time ToTime()
		{
			return new Time(Hour, Minute);
		}
	}
}
