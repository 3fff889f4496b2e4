/*
 * Declares one asynchronous operation that takes staff ids, a working-day frame and an existing
 * sequence of per-staff absence evaluation DTOs. It returns a plain Task, so it yields no value of
 * its own.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation
{
	public interface IAbsenceCompositionForAbsenceEvaluationForStaffGroupsCore
	{
		Task AddGroupAbsencesToAbsencesForAbsenceEvaluationAsync(IEnumerable<long> staffIds, IDateFrame workingDays, IEnumerable<AbsencesOfStaffForAbsenceEvaluationDto> absencesForAbsenceEvaluation, CancellationToken cancellationToken = default(CancellationToken));
	}
}
