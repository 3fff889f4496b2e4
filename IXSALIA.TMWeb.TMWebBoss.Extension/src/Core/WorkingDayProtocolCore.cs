/*
 * Produces a working day protocol for one day per staff member, pairing each person's evaluated
 * working day with their time booking pairs. Three public entry points each collect a set of staff
 * ids: one id, all staff, or the staff of one group. They then share one private builder. The
 * builder loads staff records, evaluations and booking pairs in bulk and then joins them per staff
 * id.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingDayProtocol;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebUtils;

using Itenso.TimePeriod;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;





namespace IXSALIA.TMWeb.TMWebBoss.Extension.Core
{

  public class WorkingDayProtocolCore : IWorkingDayProtocolCore
  {


    private readonly IStaffCore staffCore;

    private readonly IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore;

    private readonly ITimeBookingPairCore timeBookingPairCore;

    /// <summary>
    /// Wrapped in Lazy so the staff group core is resolved only when the group entry point first
    /// uses it. The other entry points never resolve it.
    /// </summary>
    private readonly Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase;



    private IStaffGroupCoreBase StaffGroupCoreBase => lazyStaffGroupCoreBase.Value;






    public WorkingDayProtocolCore(IStaffCore staffCore,
      IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
      ITimeBookingPairCore timeBookingPairCore,
      Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase)
    {
      this.staffCore = staffCore;
      this.workingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
      this.timeBookingPairCore = timeBookingPairCore;
      this.lazyStaffGroupCoreBase = lazyStaffGroupCoreBase;
    }






    /// <summary>
    /// The builder returns one entry per input id, so Single succeeds when the lookups inside the
    /// builder succeed.
    /// </summary>
    public async Task<WorkingDayProtocolOfStaffDto> GetWorkingDayProtocolForSingleStaffAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default(CancellationToken))
    {
      return (await GetWorkingDayProtocolForStaffAsync(staffId.ToEnumerable(), workingDay, cancellationToken)).Single();
    }






    public async Task<IEnumerable<WorkingDayProtocolOfStaffDto>> GetWorkingDayProtocolForAllStaffAsync(Date workingDay, CancellationToken cancellationToken = default(CancellationToken))
    {
      IEnumerable<long> staffIds = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);

      return await GetWorkingDayProtocolForStaffAsync(staffIds, workingDay, cancellationToken);
    }






    public async Task<IEnumerable<WorkingDayProtocolOfStaffDto>> GetWorkingDayProtocolForStaffOfStaffGroupAsync(long staffGroupId, Date workingDay, CancellationToken cancellationToken = default(CancellationToken))
    {
      // Group membership is taken at the current time, not at workingDay. Staff who joined or left
      // the group since then are counted by today's assignment.
      IEnumerable<long> staffIds = await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);

      return await GetWorkingDayProtocolForStaffAsync(staffIds, workingDay, cancellationToken);
    }






    /// <summary>
    /// The output follows the order of staffIds, and a repeated id produces a repeated entry.
    /// Single throws if any id lacks exactly one staff record or exactly one evaluated working day.
    /// </summary>
    private async Task<IEnumerable<WorkingDayProtocolOfStaffDto>> GetWorkingDayProtocolForStaffAsync(IEnumerable<long> staffIds, Date workingDay, CancellationToken cancellationToken = default(CancellationToken))
    {
      CheckUtils.EnsureNotNull(staffIds);
      SupportedLimits.CheckIsEvaluationDateSupported(workingDay);

      IEnumerable<StaffDto> allStaff = await staffCore.GetStaffAsync(staffIds, cancellationToken);

      IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays = await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffIds, workingDay, null, false, cancellationToken);
      // Booking pairs are requested only for staff whose evaluation is valid. Staff with an
      // invalid evaluation still get an entry, but with an empty pair list.
      IList<long> staffIdsWithValidEvaluatedWorkingDay = evaluatedWorkingDays.Where(evaluatedWorkingDay => evaluatedWorkingDay.IsValid).Select(evaluatedWorkingDay => evaluatedWorkingDay.StaffId).ToList();

      // Grouped once and materialised with ToList so the per-staff lookup below does not regroup
      // the pairs on every iteration.
      IEnumerable<IGrouping<long, TimeBookingPairDto>> timeBookingPairsByStaffId = (await timeBookingPairCore.GetTimeBookingPairsAsync(staffIdsWithValidEvaluatedWorkingDay, workingDay, cancellationToken)).GroupBy(timeBookingPair => timeBookingPair.Staff.Id).ToList();

      IList<WorkingDayProtocolOfStaffDto> workingDayProtocolOfAllStaff = new List<WorkingDayProtocolOfStaffDto>();
      foreach (long staffId in staffIds)
      {
        StaffDto staff = allStaff.Single(x => x.Id == staffId);
        EvaluatedWorkingDayDto evaluatedWorkingDay = evaluatedWorkingDays.Single(x => x.StaffId == staffId);
        // A staff member with a valid day but no bookings has no group here. They get an empty
        // sequence instead of null.
        IEnumerable<TimeBookingPairDto> timeBookingPairs = timeBookingPairsByStaffId.SingleOrDefault(x => x.Key == staffId) ?? Enumerable.Empty<TimeBookingPairDto>();

        var workingDayProtocolOfStaff = new WorkingDayProtocolOfStaffDto(evaluatedWorkingDay, timeBookingPairs)
        {
          Staff = staff,
          WorkingDay = workingDay
        };

        workingDayProtocolOfAllStaff.Add(workingDayProtocolOfStaff);
      }

      return workingDayProtocolOfAllStaff;
    }

  }

}
