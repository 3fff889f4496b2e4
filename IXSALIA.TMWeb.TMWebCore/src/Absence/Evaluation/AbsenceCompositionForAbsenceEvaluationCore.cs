/*
 * For each requested staff member, builds one entry per working day that holds the absences
 * falling on that day, then hands the finished list to the staff-group service. All absences for
 * the whole span, from the first to the last working day, are loaded in one call to the staff
 * absence core. They are then filtered in memory, first per staff member and then per day, by date
 * frame and weekday validity. The group service runs only after every staff entry exists, so it
 * sees the complete per-day structure.
 */
namespace IXSALIA.TMWeb.TMWebCore.Absence.Evaluation
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation;
    using IXSALIA.TMWeb.TMWebModel.Absence;
    using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;

    /// <summary>
    /// Provides methods for retrieving and processing absence data for staff members.
    /// </summary>
    public class AbsenceCompositionForAbsenceEvaluationCore : IAbsenceCompositionForAbsenceEvaluationCore
    {
        /// <summary>
        /// Receives the fully built per-staff list and does not return a new one, so anything it
        /// contributes has to go into the list that is passed to it.
        /// </summary>
        private readonly IAbsenceCompositionForAbsenceEvaluationForStaffGroupsCore absenceCompositionForAbsenceEvaluationForStaffGroupsCore;
        private readonly IStaffAbsenceCore absenceCore;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbsenceCompositionForAbsenceEvaluationCore"/> class.
        /// </summary>
        /// <param name="absenceCompositionForAbsenceEvaluationForStaffGroupsCore">Core service for absence composition for staff groups.</param>
        /// <param name="absenceCore">Core service for absence data access.</param>
        public AbsenceCompositionForAbsenceEvaluationCore(IAbsenceCompositionForAbsenceEvaluationForStaffGroupsCore absenceCompositionForAbsenceEvaluationForStaffGroupsCore, IStaffAbsenceCore absenceCore)
        {
            this.absenceCompositionForAbsenceEvaluationForStaffGroupsCore = absenceCompositionForAbsenceEvaluationForStaffGroupsCore;
            this.absenceCore = absenceCore;
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<AbsencesOfStaffForAbsenceEvaluationDto>> GetAbsencesForAbsenceEvaluationAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default)
        {
            // The null checks come before any data access, so a null argument fails without
            // querying absences.
            CheckUtils.EnsureNotNull(staffIds, workingDays);

            // staffIds is enumerated here, again in the loop and again by the group service, so a
            // lazily built sequence is evaluated once for each of these uses.
            var staffAbsences = await GetStaffAbsencesAsync(staffIds, workingDays, cancellationToken);

            var absencesOfAllStaff = new List<AbsencesOfStaffForAbsenceEvaluationDto>();
            foreach (var staffId in staffIds)
            {
                // A staff member with no absences still gets an entry whose days all have empty
                // lists, and a staff id given twice produces two identical entries.
                var absencesOfStaff = staffAbsences.Where(staffAbsence => staffAbsence.StaffId == staffId).ToList();
                var absencesForWorkingDaysOfStaff = new List<AbsencesOfWorkingDayOfStaffForAbsenceEvaluationDto>();

                foreach (var workingDay in workingDays)
                {
                    // Both conditions must hold: an absence whose frame covers the whole week but
                    // whose weekday validity rejects Tuesday is left out of Tuesday's entry.
                    var absencesOnWorkingDay = absencesOfStaff.Where(staffAbsence => staffAbsence.DateFrame.HasInside(workingDay) && staffAbsence.WeekdayValidity.IsValidOnWorkingDay(workingDay)).ToList();
                    // Every working day is added, even when its Absences list is empty, so each
                    // staff entry has one item per day in workingDays.
                    absencesForWorkingDaysOfStaff.Add(new AbsencesOfWorkingDayOfStaffForAbsenceEvaluationDto
                    {
                        WorkingDay = workingDay,
                        Absences = absencesOnWorkingDay,
                    });
                }

                absencesOfAllStaff.Add(new AbsencesOfStaffForAbsenceEvaluationDto
                {
                    StaffId = staffId,
                    AbsencesForWorkingDays = absencesForWorkingDaysOfStaff,
                });
            }

            // Must run after the loop, because group absences are merged into the per-day entries
            // built above.
            await this.absenceCompositionForAbsenceEvaluationForStaffGroupsCore.AddGroupAbsencesToAbsencesForAbsenceEvaluationAsync(staffIds, workingDays, absencesOfAllStaff, cancellationToken);

            return absencesOfAllStaff;
        }

        /// <summary>
        /// Gets the absences of staff for the given working days.
        /// </summary>
        /// <param name="staffIds">The staff IDs.</param>
        /// <param name="workingDays">The working days.</param>
        /// <param name="cancellationToken">The cancellation token that the task observes. Optional.</param>
        /// <returns>The absences for the staff and working days.</returns>
        private Task<IEnumerable<StaffAbsenceDto>> GetStaffAbsencesAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds, workingDays);

            // Only the first and last dates bound the query, so absences on dates between them
            // that are not in workingDays are loaded too and are then dropped by the per-day
            // filter.
            return this.absenceCore.GetAbsencesBetweenDatesAsync(workingDays.FirstDate, workingDays.LastDate, staffIds, cancellationToken);
        }
    }
}
