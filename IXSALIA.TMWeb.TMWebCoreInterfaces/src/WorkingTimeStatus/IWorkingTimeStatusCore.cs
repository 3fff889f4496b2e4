/*
 * Declares lookup of working time status with staff information for a set of staff ids. The
 * interface publishes WorkingTimeStatusChangedEvent sequences via ITMWebObservable and, as an
 * IObserver, receives CalculatedEvaluatedWorkingDayEvent sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus
{
    public interface IWorkingTimeStatusCore : ITMWebObservable<IEnumerable<WorkingTimeStatusChangedEvent>>, IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>
    {
        Task<IEnumerable<WorkingTimeStatusWithStaffInformationDto>> GetWorkingTimeStatusWithStaffInformationAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
    }
}
