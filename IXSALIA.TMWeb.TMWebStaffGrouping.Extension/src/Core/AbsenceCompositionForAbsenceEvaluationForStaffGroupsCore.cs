/*
 * Adds group absences to the per-staff, per-day absence records used by absence evaluation,
 * filling only days on which a staff member has no absence yet. It loads all group absences
 * overlapping the working-day frame once, then the staff groups each staff member is implicitly
 * assigned to per day, and for each day and staff member collects the absences of those groups.
 * When several apply, staff group type hierarchies decide which to keep, and a final weekday check
 * drops absences not valid on that day. The passed records are changed in place and nothing is
 * returned.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
    public class AbsenceCompositionForAbsenceEvaluationForStaffGroupsCore : IAbsenceCompositionForAbsenceEvaluationForStaffGroupsCore
    {
        private readonly IStaffGroupCore staffGroupCore;
        private readonly IGroupAbsenceCore groupAbsenceCore;

        public AbsenceCompositionForAbsenceEvaluationForStaffGroupsCore(
            IStaffGroupCore staffGroupCore,
            IGroupAbsenceCore groupAbsenceCore)
        {
            this.staffGroupCore = staffGroupCore;
            this.groupAbsenceCore = groupAbsenceCore;
        }

        /// <summary>
        /// absencesForAbsenceEvaluation must hold exactly one entry per staff id, each with exactly
        /// one entry per working day, or the Single calls below throw.
        /// </summary>
        public async Task AddGroupAbsencesToAbsencesForAbsenceEvaluationAsync(IEnumerable<long> staffIds, IDateFrame workingDays,
            IEnumerable<AbsencesOfStaffForAbsenceEvaluationDto> absencesForAbsenceEvaluation, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds, workingDays, absencesForAbsenceEvaluation);

            var groupAbsences = await groupAbsenceCore.GetAbsencesBetweenDaysAsync(workingDays.FirstDate, workingDays.LastDate,
                cancellationToken: cancellationToken).ConfigureAwait(false);

            // With no group absences in the frame, the per-staff assignment lookups are skipped
            // entirely.
            if (!groupAbsences.Any())
            {
                return;
            }

            // Assignments are loaded once per staff member for the whole frame and then looked up
            // per day; a duplicate staff id makes Add throw.
            IDictionary<long, AssignedGroupsPerStaff> groupAssignmentsPerStaff = new Dictionary<long, AssignedGroupsPerStaff>();
            foreach (var staffId in staffIds)
            {
                groupAssignmentsPerStaff.Add(staffId, await staffGroupCore.GetAllImplicitlyAssignedStaffGroupOfStaffPerDayAsync(staffId, workingDays,
                    cancellationToken).ConfigureAwait(false));
            }

            foreach (var workingDay in workingDays)
            {
                // An absence counts for the day when its date frame contains it, so a multi-day
                // absence appears on each of its days.
                var absencesOfWorkingDay = groupAbsences.Where(absences => absences.DateFrame.Contains(workingDay)).ToList();
                if (absencesOfWorkingDay.Any())
                {
                    foreach (var staffId in staffIds)
                    {
                        var absenceForAbsenceEvaluation = absencesForAbsenceEvaluation.Single(x => x.StaffId == staffId)
                            .AbsencesForWorkingDays.Single(x => x.WorkingDay == workingDay);

                        // A day that already holds an absence keeps it unchanged, so group
                        // absences only fill empty days.
                        if (absenceForAbsenceEvaluation.Absences.Any()) continue;

                        var staffGroupsOfStaffOnDay = groupAssignmentsPerStaff[staffId].GetAssignedStaffGroups(workingDay);
                        var absencesOnWorkingDay = new List<GroupAbsenceDto>();
                        foreach (var staffGroup in staffGroupsOfStaffOnDay)
                        {
                            // Absences of groups the staff member is not assigned to on that day
                            // are ignored.
                            var groupAbsencesForStaffGroup = absencesOfWorkingDay.Where(ga => ga.StaffGroupId == staffGroup.Id).ToList();
                            absencesOnWorkingDay.AddRange(groupAbsencesForStaffGroup);
                        }

                        if (!absencesOnWorkingDay.Any()) continue;

                        var distinctAbsencesOnWorkingDay = new List<GroupAbsenceDto>();

                        // The type hierarchy is consulted only when several absences compete; a
                        // single absence is kept without ranking.
                        if (absencesOnWorkingDay.Count > 1)
                        {
                            var groupTypeIds = absencesOnWorkingDay.Select(ga => ga.StaffGroup.StaffGroupTypeId).Distinct();

                            var hierarchies = new List<StaffGroupTypeHierarchyDto>();
                            foreach (var groupTypeId in groupTypeIds)
                            {
                                // Group types without an assigned hierarchy are not ranked, so all
                                // their absences are kept.
                                if (staffGroupCore.GetAssignedStaffGroupTypeHierarchy(groupTypeId) != null)
                                {
                                    var hierarchy = staffGroupCore.GetAssignedStaffGroupTypeHierarchy(groupTypeId);
                                    hierarchies.Add(hierarchy);
                                }
                                else
                                {
                                    var groupAbsencesOfType = absencesOnWorkingDay.Where(ga=>ga.StaffGroup.StaffGroupTypeId == groupTypeId);
                                    distinctAbsencesOnWorkingDay.AddRange(groupAbsencesOfType);
                                }
                            }
                            hierarchies = hierarchies.Distinct().ToList();
                            foreach (var hierarchy in hierarchies)
                            {
                                // The hierarchy's type list is walked from its last entry, and
                                // only the absences of the first type found are kept. Example:
                                // list [A, B, C] with absences of types A and C keeps only the C
                                // ones.
                                foreach (var groupTypeId in hierarchy.StaffGroupTypeHierarchy.Reverse())
                                {
                                    var groupAbsencesOfType = absencesOnWorkingDay
                                        .Where(ga => ga.StaffGroup.StaffGroupTypeId == groupTypeId).ToList();
                                    if (groupAbsencesOfType.Any())
                                    {
                                        distinctAbsencesOnWorkingDay.AddRange(groupAbsencesOfType);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            distinctAbsencesOnWorkingDay.Add(absencesOnWorkingDay[0]);
                        }

                        // The weekday check runs after the choice, so if the chosen type's
                        // absences are not valid on this weekday, lower-ranked types are not tried
                        // and the day may stay empty.
                        distinctAbsencesOnWorkingDay.RemoveAll(groupAbsence => !groupAbsence.WeekdayValidity.IsValidOnWorkingDay(workingDay));

                        if (distinctAbsencesOnWorkingDay.Any())
                        {
                            // The concatenation is materialized as a new list and assigned back to
                            // the record.
                            absenceForAbsenceEvaluation.Absences = absenceForAbsenceEvaluation.Absences.Concat(distinctAbsencesOnWorkingDay).ToList();
                        }
                    }
                }
            }
        }
    }
}
