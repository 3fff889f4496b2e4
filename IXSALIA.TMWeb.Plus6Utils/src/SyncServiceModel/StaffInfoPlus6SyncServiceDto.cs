using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
    /// <summary>
    ///     Staff info data implicated in plus6 syncing.
    /// </summary>
    public class StaffInfoPlus6SyncServiceDto
    {
        public StaffInfoPlus6SyncServiceDto()
        {
        }

        /// <summary>
        /// The staff number is imported before leave figures; both sources must be non-null.
        /// </summary>
        public StaffInfoPlus6SyncServiceDto(StaffDto staff, StaffLeaveInformationDto leaveInformationOfCurrentYear)
        {
            ImportStaffDto(staff);
            ImportStaffLeaveInformationOfCurrentYear(leaveInformationOfCurrentYear);
        }

        /// <summary>
        ///     Gets the staff number of the staff.
        /// </summary>
        public uint StaffNumber { get; set; }

        /// <summary>
        ///     Staffs remaining leave of last year.
        /// </summary>
        public double LeaveEntitlementRemainingLastYear { get; set; }

        /// <summary>
        ///     Sum of normal (basic + additional) remaining leave.
        /// </summary>
        public double LeaveEntitlementSum { get; set; }

        /// <summary>
        ///     Gets the staffs normal (basic) remaining leave.
        /// </summary>
        public double LeaveEntitlementNormal { get; set; }

        /// <summary>
        ///     Gets the staffs special leave (additional)
        /// </summary>
        public double LeaveEntitlementAdditional { get; set; }

        /// <summary>
        ///     Sum of all taken leave (taken off, paid off, leave expired).
        /// </summary>
        public double MiscLeaveUsage { get; set; }

        /// <summary>
        ///     Gets the amount of taken leave.
        /// </summary>
        public double? LeaveTaken { get; set; }

        /// <summary>
        ///     Gets the leave which was planned in advance.
        /// </summary>
        public double? LeavePlanned { get; set; }

        /// <summary>
        /// Left null when no leave information was imported, unlike the entitlement fields, which
        /// default to zero.
        /// </summary>
        public double? LeaveResidual { get; set; }

        public void ImportStaffDto(StaffDto dto)
        {
            CheckUtils.EnsureNotNull(dto);
            // The cast to uint does not check the sign, so a negative staff number wraps to a
            // large value.
            StaffNumber = (uint) dto.StaffNumber;
        }

        public void ImportStaffLeaveInformationOfCurrentYear(StaffLeaveInformationDto dto)
        {
            CheckUtils.EnsureNotNull(dto);
            // Missing total or basic entitlement becomes zero rather than null.
            LeaveEntitlementSum = dto.StaffLeaveEntitlement.TotalLeaveEntitlement.GetValueOrDefault();
            LeaveEntitlementNormal = dto.StaffLeaveEntitlement.BasicLeaveEntitlement.GetValueOrDefault();
            LeaveEntitlementAdditional = dto.StaffLeaveEntitlement.AdditionalLeaveEntitlement;

            LeaveTaken = dto.StaffLeaveUsage.TakenLeave;
            LeavePlanned = dto.StaffLeaveUsage.PlannedLeave;
            // Paid-off, expired and taken-over leave are summed into one figure; taken and planned
            // leave stay separate.
            MiscLeaveUsage = dto.StaffLeaveUsage.PaidOffLeave + dto.StaffLeaveUsage.ExpiredLeave +
                             dto.StaffLeaveUsage.TakenOverLeave;
            LeaveResidual = dto.StaffLeaveUsage.ResidualLeave;
            LeaveEntitlementRemainingLastYear = dto.StaffLeaveEntitlement.InheritedLeaveEntitlement;
        }
    }
}
