/*
 * Answer model that splits staff by IsActive into two lists of MinimumStaffBindingModel, so only
 * id, number and names are sent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Staff
{
	/// <summary>
	/// Staff split into the active and the deactivated ones, each given only by id, number and name.
	/// </summary>
	[DataContract]
	public class GetActivedAndDeactivatedStaffWithoutSensitiveInformationBindingModel
	{
		public GetActivedAndDeactivatedStaffWithoutSensitiveInformationBindingModel()
		{
		}

		public GetActivedAndDeactivatedStaffWithoutSensitiveInformationBindingModel(IEnumerable<StaffDto> staff)
		{
			// The two filters are complementary, so each staff ends up in one of the lists; the
			// input is enumerated once per list, and a null entry throws when IsActive is read.
			ActivatedStaff = staff.Where(singleStaff => singleStaff.IsActive).Select(singleStaff => new MinimumStaffBindingModel(singleStaff)).ToList();
			DeactivatedStaff = staff.Where(singleStaff => !singleStaff.IsActive).Select(singleStaff => new MinimumStaffBindingModel(singleStaff)).ToList();
		}

		[DataMember(Name = nameof(ActivatedStaff))]
		public IEnumerable<MinimumStaffBindingModel> ActivatedStaff { get; set; }

		[DataMember(Name = nameof(DeactivatedStaff))]
		public IEnumerable<MinimumStaffBindingModel> DeactivatedStaff { get; set; }
	}
}
