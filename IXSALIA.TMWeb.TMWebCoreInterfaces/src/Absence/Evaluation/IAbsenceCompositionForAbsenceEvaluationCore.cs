/*
 * Declares one asynchronous query that takes a set of staff ids and a frame of working days and
 * returns per-staff absence DTOs for absence evaluation; cancellation is optional.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation
{
	public interface IAbsenceCompositionForAbsenceEvaluationCore
	{
		Task<IEnumerable<AbsencesOfStaffForAbsenceEvaluationDto>> GetAbsencesForAbsenceEvaluationAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default(CancellationToken));
	}
}
