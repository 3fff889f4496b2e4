/*
 * Collects the absences of staff assigned to a staff group for one calculation month, sorted by
 * the first day of absence. The public method first asks the contract core whether any staff
 * member has a deviant month definition within the month's maximal date range. If one does,
 * absences are fetched per staff assignment over each assignment's own date frame. Otherwise they
 * are fetched per assigned staff member over the plain calendar month. Either way, the absence
 * core is queried once per assignment or staff member, and the combined list is sorted at the end.
 * The three injected cores are the only shared state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
    /// <summary>
    /// Serves staff-group absence queries by choosing one of two month definitions for each
    /// request.
    /// </summary>
    public class StaffAbsenceCoreForStaffGroups : IStaffAbsenceCoreForStaffGroups
    {
        private readonly IStaffAbsenceCore staffAbsenceCore;
        private readonly IContractCore contractCore;
        private readonly IStaffGroupCore staffGroupCore;

        public StaffAbsenceCoreForStaffGroups(
            IStaffAbsenceCore staffAbsenceCore,
            IContractCore contractCore,
            IStaffGroupCore staffGroupCore
        )
        {
            this.staffAbsenceCore = staffAbsenceCore;
            this.contractCore = contractCore;
            this.staffGroupCore = staffGroupCore;
        }

        public async Task<IEnumerable<StaffAbsenceDto>>
            GetAbsencesForStaffOfStaffGroupAsync(
                long staffGroupId,
                CalculationMonthDto calculationMonth,
                CancellationToken cancellationToken = default)
        {
            // This range is used only for the deviant-definition check below, so that check covers
            // every date the calculation month may span.
            IDateFrame calculationMonthMaximalRange = calculationMonth.GetMaximalDateRange();

            IList<StaffAbsenceDto> absenceDtos;

            bool deviantMonthDefinitionsConfiguredForAnyStaff =
                await contractCore.IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(
                    calculationMonthMaximalRange,
                    cancellationToken
                );

            // A single deviant definition for any staff member sends the whole group down the
            // assignment-based path, including staff who have no such definition.
            if (deviantMonthDefinitionsConfiguredForAnyStaff)
            {
                absenceDtos = await GetAbsencesForStaffOfStaffGroupViaConfiguredMonthDefinitionAsync(
                    staffGroupId,
                    calculationMonth,
                    cancellationToken
                );
            }
            else
            {
                absenceDtos = await GetAbsencesForStaffOfStaffGroupViaFixedCalendarMonthDefinitionAsync(
                    staffGroupId,
                    calculationMonth,
                    cancellationToken
                );
            }
            // Sorting is done here because both paths collect absences in staff or assignment
            // order, not by date; the result is a new list.
            return absenceDtos
                .OrderBy(x => x.FirstDayOfAbsence.DateTime)
                .ToList();
        }

        /// <summary>
        /// Each assignment supplies its own staff member and date frame, so the queried range can
        /// differ from one staff member to the next.
        /// </summary>
        private async Task<IList<StaffAbsenceDto>>
            GetAbsencesForStaffOfStaffGroupViaConfiguredMonthDefinitionAsync(
                long staffGroupId,
                CalculationMonthDto calculationMonth,
                CancellationToken cancellationToken = default)
        {
            IList<StaffAbsenceDto> absences = new List<StaffAbsenceDto>();
            IList<StaffAssignmentDto> staffAssignments =
                await staffGroupCore
                    .GetAllStaffAssignmentsOfStaffGroupWithinCalculationMonthAsync(
                        staffGroupId,
                        calculationMonth,
                        cancellationToken
                    );
            // Each assignment is queried over its own date frame, so a staff member with several
            // assignments in the month is queried once per assignment and overlapping frames can
            // return the same absence more than once; such an absence is added only once.
            foreach (var staffAssignment in staffAssignments)
            {
                IEnumerable<StaffAbsenceDto> absencesForStaff =
                    await staffAbsenceCore
                        .GetAbsencesBetweenDatesAsync(
                            staffAssignment.DateFrame.FirstDate,
                            staffAssignment.DateFrame.LastDate,
                            staffAssignment.StaffDto.Id,
                            cancellationToken
                        );

                // The filter reads the same list that AddRange extends, so ToList materialises the
                // matches before anything is added. Two absence objects with the same Id count as
                // one.
                absences.AddRange(absencesForStaff
                    .Where(a => !absences.Any(existing => existing.Id == a.Id))
                    .ToList());
            }
            return absences;
        }

        private async Task<IList<StaffAbsenceDto>>
            GetAbsencesForStaffOfStaffGroupViaFixedCalendarMonthDefinitionAsync(
                long staffGroupId,
                CalculationMonthDto calculationMonth,
                CancellationToken cancellationToken = default)
        {
            // In this path every staff member is queried over the same range, the calendar month
            // of the calculation month.
            IDateFrame calendarMonthAsDateRange = calculationMonth.ToDateFrameForCalendarMonth();

            // The reference date for the staff lookup is day 1 of the calculation month, with
            // YearMonth cast to its month number.
            Date monthAsDate = new Date(calculationMonth.Year, (int)calculationMonth.YearMonth, 1);

            IList<StaffDto> staffDtos =
                await staffGroupCore.GetAssignedStaffOfStaffGroupAsync(
                    staffGroupId,
                    monthAsDate,
                    true,
                    cancellationToken
                );

            IList<StaffAbsenceDto> absences = new List<StaffAbsenceDto>();
            foreach (var staffDto in staffDtos)
            {
                IEnumerable<StaffAbsenceDto> absencesForStaff =
                    await staffAbsenceCore.GetAbsencesBetweenDatesAsync(
                        calendarMonthAsDateRange.FirstDate,
                        calendarMonthAsDateRange.LastDate,
                        staffDto.Id,
                        cancellationToken
                    );

                // Unlike the assignment-based path, this path does not filter by Id; results are
                // appended once for each entry in the returned staff list.
                absences.AddRange(absencesForStaff);
            }

            return absences;
        }
    }
}
