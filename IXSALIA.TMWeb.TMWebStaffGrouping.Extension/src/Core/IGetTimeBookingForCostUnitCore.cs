/*
 * Declares one asynchronous lookup that returns the time bookings of a staff group's staff, taken
 * as a cost unit, for one calculation month.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
  public interface IGetTimeBookingForCostUnitCore
  {
    Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForStaffOfStaffGroupAsCostUnitAsync(long staffGroupId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);
  }
}
