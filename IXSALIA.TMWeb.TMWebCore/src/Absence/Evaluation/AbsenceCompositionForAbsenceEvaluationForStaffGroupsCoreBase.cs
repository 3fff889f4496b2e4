/*
 * Provides a group-absence step that adds nothing: it checks its three arguments for null and
 * returns an already completed task, leaving the composed list exactly as it was passed in.
 */
namespace IXSALIA.TMWeb.TMWebCore.Absence.Evaluation
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation;
    using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;

    /// <summary>
    /// Base implementation of <see cref="IAbsenceCompositionForAbsenceEvaluationForStaffGroupsCore"/> that does nothing.
    /// </summary>
    public class AbsenceCompositionForAbsenceEvaluationForStaffGroupsCoreBase : IAbsenceCompositionForAbsenceEvaluationForStaffGroupsCore
    {
        /// <inheritdoc />
        public Task AddGroupAbsencesToAbsencesForAbsenceEvaluationAsync(IEnumerable<long> staffIds, IDateFrame workingDays,
            IEnumerable<AbsencesOfStaffForAbsenceEvaluationDto> absencesForAbsenceEvaluation, CancellationToken cancellationToken = default)
        {
            // The checks still run although nothing is added, so a null argument fails here
            // instead of being silently ignored.
            CheckUtils.EnsureNotNull(staffIds, workingDays, absencesForAbsenceEvaluation);

            // A completed task lets callers await this step without any asynchronous work being
            // scheduled.
            return Task.CompletedTask;
        }
    }
}
