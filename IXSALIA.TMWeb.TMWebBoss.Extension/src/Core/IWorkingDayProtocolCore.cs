/*
 * Contract for reading the working-day protocols of staff for one given day: for one staff member,
 * for all staff, or for the staff of one staff group. Each call is asynchronous and can be
 * cancelled.
 */
using IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingDayProtocol;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Core;

public interface IWorkingDayProtocolCore
{
    /// <summary>
    /// Returns a single protocol, while the two methods below return a sequence.
    /// </summary>
    Task<WorkingDayProtocolOfStaffDto> GetWorkingDayProtocolForSingleStaffAsync(
        long staffId,
        Date workingDay,
        CancellationToken cancellationToken = default);

    Task<IEnumerable<WorkingDayProtocolOfStaffDto>> GetWorkingDayProtocolForAllStaffAsync(
        Date workingDay,
        CancellationToken cancellationToken = default);

    Task<IEnumerable<WorkingDayProtocolOfStaffDto>> GetWorkingDayProtocolForStaffOfStaffGroupAsync(
        long staffGroupId,
        Date workingDay,
        CancellationToken cancellationToken = default);
}
