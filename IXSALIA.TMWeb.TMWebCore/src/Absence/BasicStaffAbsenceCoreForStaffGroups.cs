/*
 * Answers every request for the absences of a staff group's staff with an empty result, whatever
 * the group id or month.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebCore.Absence;

public class BasicStaffAbsenceCoreForStaffGroups : IStaffAbsenceCoreForStaffGroups
{
    public Task<IEnumerable<StaffAbsenceDto>> GetAbsencesForStaffOfStaffGroupAsync(long staffGroupId,
        CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default)
    {
        // The task is already completed, so awaiting callers continue at once; the cancellation
        // token is never checked.
        return Task.FromResult(Enumerable.Empty<StaffAbsenceDto>());
    }
}
