/*
 * Collects the non-deleted working-day time bookings of every staff member assigned to a staff
 * group during a calculation month. The entry method picks one of two paths, depending on whether
 * any staff member has a deviant month definition in the month's maximal date range. The
 * configured path takes the staff group's assignments within the calculation month and queries
 * each assignment's own date frame. The fixed path uses the calendar month and clips each
 * assignment to it. Both paths keep going when a single staff query fails, then throw one
 * exception that carries the last failure and the bookings gathered so far.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebException.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
    public class GetTimeBookingForCostUnitCore : IGetTimeBookingForCostUnitCore
    {
        private readonly IGetTimeBookingCore getTimeBookingCore;
        private readonly IContractCore contractCore;
        private readonly IStaffGroupCore staffGroupCore;

        public GetTimeBookingForCostUnitCore(IGetTimeBookingCore getTimeBookingCore,
                IContractCore contractCore,
                IStaffGroupCore staffGroupCore)
        {
            this.getTimeBookingCore = getTimeBookingCore;
            this.contractCore = contractCore;
            this.staffGroupCore = staffGroupCore;
        }

        public async Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForStaffOfStaffGroupAsCostUnitAsync(
                long staffGroupId, CalculationMonthDto calculationMonth,
                CancellationToken cancellationToken = default)
        {
            // A deviant month definition anywhere in this widest range sends every staff member
            // down the configured path, not only the affected ones.
            IDateFrame maximalCalculationMonthDateRange = calculationMonth.GetMaximalDateRange();
            if (await this.contractCore
                    .IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(
                            maximalCalculationMonthDateRange, cancellationToken))
            {
                return await this.GetTimeBookingsForCostUnitViaConfiguredMonthDefinitionAsync(
                        staffGroupId, calculationMonth, cancellationToken);
            }

            return await this.GetTimeBookingsForCostUnitViaFixedCalendarMonthDefinitionAsync(
                    staffGroupId, calculationMonth, cancellationToken);
        }

        /// <summary>
        /// The assignments already come restricted to the calculation month, so each assignment's
        /// date frame is queried as it is, without further clipping.
        /// </summary>
        private async Task<IList<TimeBookingDto>>
                GetTimeBookingsForCostUnitViaConfiguredMonthDefinitionAsync(
                        long staffGroupId, CalculationMonthDto calculationMonth,
                        CancellationToken cancellationToken = default)
        {
            // Only the most recent failure is kept; a later failure replaces an earlier one.
            TMWebBaseException? lastException = null;

            IList<StaffAssignmentDto> staffAssignments =
                    await this.staffGroupCore.GetAllStaffAssignmentsOfStaffGroupWithinCalculationMonthAsync(
                                    staffGroupId, calculationMonth, cancellationToken);

            IList<TimeBookingDto> timeBookingsOfCostUnit = new List<TimeBookingDto>();
            foreach (StaffAssignmentDto staffAssignment in staffAssignments)
            {
                try
                {
                    // Each query asks for non-deleted bookings of working days only, and the
                    // results from all assignments are appended into one list.
                    IListUtils.AddRange(timeBookingsOfCostUnit,
                            await this.getTimeBookingCore.GetTimeBookingsForDatesForSingleStaffAsync(
                                    staffAssignment.DateFrame, DayType.WorkingDay,
                                    staffAssignment.StaffDto.Id,
                                    TimeBookingDeletionStateForFiltering.NotDeleted,
                                    cancellationToken));
                }
                catch (TMWebBaseException e)
                {
                    // Catching here lets the remaining staff still be queried; only
                    // TMWebBaseException is caught, so any other exception ends the loop at once.
                    lastException = e;
                }
            }

            // The partial list travels inside the exception, so a caller can still use the
            // bookings that did load.
            if (lastException is not null)
            {
                throw new CouldNotGetTimeBookingsForCostUnitException(lastException,
                        timeBookingsOfCostUnit);
            }

            return timeBookingsOfCostUnit;
        }

        /// <summary>
        /// Used when no deviant month definition applies, so the plain calendar month bounds the
        /// bookings.
        /// </summary>
        private async Task<IList<TimeBookingDto>>
                GetTimeBookingsForCostUnitViaFixedCalendarMonthDefinitionAsync(long staffGroupId,
                        CalculationMonthDto calculationMonth,
                        CancellationToken cancellationToken = default)
        {
            IDateFrame calendarMonthAsInterval = calculationMonth.ToDateFrameForCalendarMonth();

            IList<TimeBookingDto> timeBookingsOfCostUnit = new List<TimeBookingDto>();
            TMWebBaseException? lastException = null;
            // This lookup is synchronous, unlike the configured path, and selects assignments over
            // the calendar month for working days.
            IList<StaffAssignmentDto> staffAssignments =
                    this.staffGroupCore.GetAllStaffAssignmentsOfStaffGroupForWorkingDays(
                            staffGroupId, calendarMonthAsInterval);

            foreach (StaffAssignmentDto staffAssignment in staffAssignments)
            {
                // The assignment is clipped to the calendar month. For example, an assignment
                // running from the 20th of the previous month to the 10th, checked against a month
                // from the 1st to the 31st, queries only the 1st to the 10th. When there is no
                // overlap the result is null and the assignment is skipped.
                ITimeFrame? interval = calendarMonthAsInterval.ToTimeFrame()
                        .GetIntersection(staffAssignment.DateFrame.ToTimeFrame());
                if (interval is not null)
                {
                    try
                    {
                        // The clipped time interval is turned back into a date frame from its
                        // start and end dates, because the booking query takes dates.
                        IListUtils.AddRange(timeBookingsOfCostUnit,
                                await this.getTimeBookingCore
                                        .GetTimeBookingsForDatesForSingleStaffAsync(
                                                new DateFrame(new Itenso.TimePeriod.Date(
                                                                interval.Start),
                                                        new Itenso.TimePeriod.Date(
                                                                interval.End)),
                                                DayType.WorkingDay,
                                                staffAssignment.StaffDto.Id,
                                                TimeBookingDeletionStateForFiltering
                                                        .NotDeleted,
                                                cancellationToken));
                    }
                    catch (TMWebBaseException e)
                    {
                        lastException = e;
                    }
                }
            }

            // The same failure handling applies as in the configured path: the last error is
            // thrown along with the bookings collected from the other assignments.
            if (lastException is not null)
            {
                throw new CouldNotGetTimeBookingsForCostUnitException(lastException,
                        timeBookingsOfCostUnit);
            }

            return timeBookingsOfCostUnit;
        }
    }
}
