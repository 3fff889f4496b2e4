/*
 * Copies a staff member's leave figures for one year into read-only values for the app.
 */
using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities
{
	/// <summary>
	/// Leave days of one staff member and year.
	/// </summary>
	public class UpdatedStaffLeaveInformationAppModel
	{
		public UpdatedStaffLeaveInformationAppModel(StaffLeaveInformationDto staffLeaveInformation)
		{
			StaffId = staffLeaveInformation.StaffId;
			Year = staffLeaveInformation.Year.Value;
			IsValid = staffLeaveInformation.IsValid;
			// An absent entitlement or usage leaves the matching figures null rather than zero,
			// while the year is always read through its Value.
			TotalLeaveEntitlement = staffLeaveInformation.StaffLeaveEntitlement?.TotalLeaveEntitlement;
			TakenLeave = staffLeaveInformation.StaffLeaveUsage?.TakenLeave;
			PlannedLeave = staffLeaveInformation.StaffLeaveUsage?.PlannedLeave;
			ResidualLeave = staffLeaveInformation.StaffLeaveUsage?.ResidualLeave;
		}

		public long StaffId { get; }
		public int Year { get; }
		public bool IsValid { get; }
		public double? TotalLeaveEntitlement { get; }
		public double? TakenLeave { get; }
		public double? PlannedLeave { get; }
		public double? ResidualLeave { get; }
	}
}
