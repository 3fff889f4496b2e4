using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Selection
{
	/// <summary>
	/// Selects staff and a time frame; the resources the staff selection names are checked with the body.
	/// </summary>
	[DataContract]
	public class StaffAndTimeFrameSelectionBindingModel<TStaffSelection, TTimeFrameSelection>
	{
		[Required]
		[AccessResource]
		[DataMember(Name = nameof(StaffSelection))]
		public TStaffSelection StaffSelection { get; set; }

		[Required]
		[DataMember(Name = nameof(TimeFrameSelection))]
		public TTimeFrameSelection TimeFrameSelection { get; set; }
	}
}
