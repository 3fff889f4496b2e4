/*
 * Request model that names one staff by its id.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Selection
{
	/// <summary>
	/// Selects one staff.
	/// </summary>
	[DataContract]
	public class SingleStaffSelectionBindingModel
	{
		/// <summary>
		/// When this model sits on a parameter or property marked with AccessResource and no
		/// resource type, the id is checked as a Staff resource.
		/// </summary>
		[Required]
		[AccessResource(ResourceType.Staff)]
		[DataMember(Name = nameof(StaffId))]
		public long StaffId { get; set; }
	}
}
