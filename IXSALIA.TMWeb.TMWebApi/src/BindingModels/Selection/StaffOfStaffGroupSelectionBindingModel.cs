using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Selection
{
	/// <summary>
	/// Selects the staff of one staff group.
	/// </summary>
	[DataContract]
	public class StaffOfStaffGroupSelectionBindingModel
	{
		[Required]
		[AccessResource(ResourceType.StaffGroup)]
		[DataMember(Name = nameof(StaffGroupId))]
		public long StaffGroupId { get; set; }
	}
}
