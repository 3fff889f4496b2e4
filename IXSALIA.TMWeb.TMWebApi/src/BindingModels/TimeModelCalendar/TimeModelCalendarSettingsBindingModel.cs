using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar
{
	/// <summary>
	/// Which staff and which days the time model calendar shows.
	/// </summary>
	[DataContract]
	public class TimeModelCalendarSettingsBindingModel
	{
		[Required]
		[AccessResource(ResourceType.Staff)]
		[DataMember(Name = nameof(StaffId))]
		public long StaffId { get; set; }

		[Required]
		[DataMember(Name = nameof(Dates))]
		public PostDateFrameBindingModel Dates { get; set; }
	}
}
