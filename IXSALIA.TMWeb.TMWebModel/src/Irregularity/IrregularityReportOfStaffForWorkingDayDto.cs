/*
 * Collects one staff member's irregularities on a working day, split into thirteen typed
 * categories, each a generic category object holding the entries of one irregularity kind. The
 * categories are filled independently by callers. AreIrregularitiesExisting then reports whether
 * any of them holds at least one entry, for example to decide whether the staff member belongs in
 * a report.
 */
using System;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity
{
    public class IrregularityReportOfStaffForWorkingDayDto
    {
        public IrregularityReportOfStaffForWorkingDayDto()
        {
        }

        /// <summary>
        /// Sets only StaffId; every category property stays null until it is assigned.
        /// </summary>
        public IrregularityReportOfStaffForWorkingDayDto(Int64 staffId)
        {
            StaffId = staffId;
        }

        public Int64 StaffId { get; set; }

        /// <summary>
        /// No category has a default value, so any of them may be null, and
        /// AreIrregularitiesExisting is written to accept that.
        /// </summary>
        public IrregularityReportCategoryDto<MissingAllTimeBookingsIrregularityDto> MissingTimeBookingIrregularities { get; set; }

        public IrregularityReportCategoryDto<BookingTimeIrregularityDto> BookingTimeViolationIrregularities { get; set; }

        public IrregularityReportCategoryDto<FlexiTimeIrregularityDto> FlexitimeViolationIrregularities { get; set; }

        public IrregularityReportCategoryDto<CoreTimeIrregularityDto> CoreTimeViolationIrregularities { get; set; }

        public IrregularityReportCategoryDto<BreakIrregularityDto> BreakViolationIrregularities { get; set; }

        public IrregularityReportCategoryDto<MaximumCreditedHoursViolationIrregularityDto> MaximumCreditedHoursViolationIrregularities { get; set; }

        public IrregularityReportCategoryDto<MinimumRestPeriodBetweenWorkingDaysViolationIrregularityDto>
            MinimumRestPeriodBetweenWorkingDaysViolationIrregularities { get; set; }

        public IrregularityReportCategoryDto<ForgottenSingleTimeBookingsIrregularityDto> ForgottenSingleTimeBookingsIrregularities { get; set; }

        public IrregularityReportCategoryDto<AbsenceWithTimeBookingsIrregularityDto> AbsenceWithTimeBookingsIrregularities { get; set; }

        public IrregularityReportCategoryDto<LongBreakDurationIrregularityDto> LongBreakDurationIrregularities { get; set; }

        public IrregularityReportCategoryDto<FastSequenceOfTimeBookingsIrregularityDto> FastSequenceOfTimeBookingsIrregularities { get; set; }

        public IrregularityReportCategoryDto<ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularityDto>
            ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularities { get; set; }

        public IrregularityReportCategoryDto<MissingExpectedShiftAllocationOfShiftScheduleIrregularityDto>
            MissingExpectedShiftAllocationOfShiftScheduleIrregularities { get; set; }

        /// <summary>
        /// Checks if there are any irregularities.
        /// </summary>
        /// <returns>True if there are irregularities, false if not.</returns>
        public bool AreIrregularitiesExisting()
        {
            // The ?. operator turns a null category into a null result, and comparing with true
            // maps that null to false, so a missing category counts as empty. Irregularities
            // itself is read without a guard, so it must not be null for a category that is set.
            // Evaluation stops at the first category with entries. Example: if every category is
            // null except BreakViolationIrregularities, which holds one entry, the first four
            // checks yield false, the fifth yields true, and the method returns true without
            // checking the rest.
            return MissingTimeBookingIrregularities?.Irregularities.Any() == true ||
                   BookingTimeViolationIrregularities?.Irregularities.Any() == true ||
                   FlexitimeViolationIrregularities?.Irregularities.Any() == true ||
                   CoreTimeViolationIrregularities?.Irregularities.Any() == true ||
                   BreakViolationIrregularities?.Irregularities.Any() == true ||
                   MaximumCreditedHoursViolationIrregularities?.Irregularities.Any() == true ||
                   MinimumRestPeriodBetweenWorkingDaysViolationIrregularities?.Irregularities.Any() == true ||
                   ForgottenSingleTimeBookingsIrregularities?.Irregularities.Any() == true ||
                   AbsenceWithTimeBookingsIrregularities?.Irregularities.Any() == true ||
                   LongBreakDurationIrregularities?.Irregularities.Any() == true ||
                   FastSequenceOfTimeBookingsIrregularities?.Irregularities.Any() == true ||
                   ExistingTimeBookingsOnNoneAllocatedWorkingDayIrregularities?.Irregularities.Any() == true ||
                   MissingExpectedShiftAllocationOfShiftScheduleIrregularities?.Irregularities.Any() == true;
        }
    }
}
