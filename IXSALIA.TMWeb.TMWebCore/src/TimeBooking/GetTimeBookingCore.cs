/*
 * Answers time-booking queries for single staff, all staff or a staff group, over calendar days or
 * contract working days. Most methods forward directly to the time booking data accessor. The
 * date-based queries resolve staff ids first and then go through one shared private helper. For
 * working days, the helper asks contract analysis for each staff member's working-day range. It
 * loads bookings over the span covering all ranges, then keeps only each staff member's bookings
 * inside that member's own range. The availability checks map dates to working-day validity
 * periods before querying and report unknown days as null.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace IXSALIA.TMWeb.TMWebCore.TimeBooking
{
    /// <summary>
    /// Class <c>GetTimeBookingCore</c> implements <see cref="IGetTimeBookingCore"/>.
    /// </summary>
    public class GetTimeBookingCore : IGetTimeBookingCore
    {
        #region Attributes

        /// <summary>
        /// Storage access used by every query here; the pass-through methods return its tasks
        /// unchanged without awaiting them.
        /// </summary>
        private readonly ITimeBookingDataAccessor timeBookingDataAccessor;
        /// <summary>
        /// These three collaborators are held as Lazy wrappers and only resolved through the
        /// private properties below, so each instance is created on first use rather than at
        /// construction.
        /// </summary>
        private readonly Lazy<IContractAnalysisCore> lazyContractAnalysisCore;
        private readonly Lazy<IStaffCore> lazyStaffCore;
        private readonly Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase;
        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GetTimeBookingCore"/> class.
        /// </summary>
        /// <param name="timeBookingDataAccessor">time booking data accessor</param>
        /// <param name="lazyContractAnalysisCore">lazy contract analysis core</param>
        /// <param name="lazyStaffCore">lazy staff core</param>
        /// <param name="lazyStaffGroupCoreBase">lazy staff group core base</param>
        public GetTimeBookingCore(ITimeBookingDataAccessor timeBookingDataAccessor,
            Lazy<IContractAnalysisCore> lazyContractAnalysisCore, Lazy<IStaffCore> lazyStaffCore,
            Lazy<IStaffGroupCoreBase> lazyStaffGroupCoreBase)
        {
            this.timeBookingDataAccessor = timeBookingDataAccessor;
            this.lazyContractAnalysisCore = lazyContractAnalysisCore;
            this.lazyStaffCore = lazyStaffCore;
            this.lazyStaffGroupCoreBase = lazyStaffGroupCoreBase;
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Reading Value forces creation of the wrapped instance on the first call; later calls
        /// return that same instance.
        /// </summary>
        private IContractAnalysisCore ContractAnalysisCore
        {
            get { return lazyContractAnalysisCore.Value; }
        }

        private IStaffCore StaffCore
        {
            get { return lazyStaffCore.Value; }
        }

        private IStaffGroupCoreBase StaffGroupCoreBase
        {
            get { return lazyStaffGroupCoreBase.Value; }
        }
        #endregion Properties

        #region Methods

        /// <inheritdoc />
        public Task<TimeBookingDto> GetTimeBookingAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Plain pass-through: null checks, cancellation and the shape of the result are left
            // to the data accessor.
            return timeBookingDataAccessor.GetTimeBookingAsync(id, cancellationToken);
        }

        /// <inheritdoc />
        public Task<IEnumerable<TimeBookingDto>> GetTimeBookingsByIdsAsync(IEnumerable<long> ids, CancellationToken cancellationToken = default(CancellationToken))
        {
            return timeBookingDataAccessor.GetTimeBookingsByIdsAsync(ids, cancellationToken);
        }

        /// <inheritdoc />
        public Task<IEnumerable<TimeBookingDto>> GetTimeBookingsAsync(ITimeFrame? interval = null, IEnumerable<long>? staffIds = null,
            TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.Ignored, CancellationToken cancellationToken = default(CancellationToken))
        {
            return timeBookingDataAccessor.GetTimeBookingsAsync(interval, staffIds, deletionState, cancellationToken);
        }

        /// <inheritdoc />
        public Task<IEnumerable<CalculationTimeBookingDto>> GetCalculationTimeBookingsAsync(ITimeFrame? interval = null,
            IEnumerable<long>? staffIds = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return timeBookingDataAccessor.GetCalculationTimeBookingsAsync(interval, staffIds, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<TimeBookingDto>?> GetTimeBookingsForDatesForSingleStaffAsync(
            IDateFrame dates, DayType dayType, long staffId, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.Ignored,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Validates dates here because the shared helper does no check of its own; the single
            // id is wrapped into a one-element sequence so the multi-staff path is reused.
            CheckUtils.EnsureNotNull(dates);
            
            return await GetTimeBookingsForDatesForSeveralStaffAsync(dates, dayType, staffId.ToEnumerable(), deletionState, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForDatesForAllStaffAsync(IDateFrame dates,
            DayType dayType, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.Ignored,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(dates);
            
            IDateFrame requestedDates = dates;
            DayType requestedDayType = dayType;
            // The staff id list is materialised before the helper runs, so the helper's two passes
            // over staffIds (range lookup and booking query) see the same ids.
            IList<long> idsOfStaffAsync = await StaffCore.GetIdsOfStaffAsync(true, cancellationToken);
            return await GetTimeBookingsForDatesForSeveralStaffAsync(requestedDates, requestedDayType, idsOfStaffAsync, deletionState, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForDatesForStaffOfStaffGroupAsync(
            IDateFrame dates, DayType dayType, long staffGroupId, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.Ignored,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(dates);
            
            // Group membership is resolved as of the current moment, not as of the requested
            // dates, so staff who joined or left the group within the range are judged by today's
            // assignment.
            IEnumerable<long> enumerable = await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
            return await GetTimeBookingsForDatesForSeveralStaffAsync(dates, dayType, enumerable, deletionState, cancellationToken);
        }

        /// <summary>
        /// Builds one query time frame and loads bookings for all given staff at once. For working
        /// days it then filters per staff member. For calendar days the loaded bookings are
        /// returned as is. The deletion state is passed straight to the booking query.
        /// </summary>
        private async Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForDatesForSeveralStaffAsync(
            IDateFrame dates, DayType dayType, IEnumerable<long> staffIds, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.Ignored, 
            CancellationToken cancellationToken = default(CancellationToken))
        {
            IEnumerable<WorkingDayRange> workingDayRanges;
            ITimeFrame frame;
            if (dayType == DayType.WorkingDay)
            {
                // Each staff member may have a working-day range whose start and end times differ
                // from midnight, so a plain date-to-time conversion is not enough on this path.
                workingDayRanges = await ContractAnalysisCore.GetWorkingDayRangesAsync(staffIds, dates, cancellationToken);
                IContractAnalysisCore contractAnalysisCore = ContractAnalysisCore;
                
                // ReSharper disable PossibleMultipleEnumeration
                var workingDayDefinitions = workingDayRanges.SelectMany(x => x.WorkingDayDefinitions);
                // ReSharper restore PossibleMultipleEnumeration
                
                await contractAnalysisCore.CheckWorkingDayDefinitionsAsync(workingDayDefinitions, true, cancellationToken);
                // One frame spanning all ranges lets a single storage query cover every staff
                // member; the per-staff filter below narrows it again.
                frame = WorkingDayRange.GetTimeFrameOfWorkingDayRanges(workingDayRanges);
            }
            else
            {
                workingDayRanges = Enumerable.Empty<WorkingDayRange>();
                // Calendar days need no contract data, so the range list stays empty and the frame
                // comes straight from the dates.
                frame = dates.ToTimeFrame();
            }
            IEnumerable<TimeBookingDto> timeBookings = await GetTimeBookingsAsync(frame, staffIds, deletionState, cancellationToken);
            // Grouping needs StaffId, which is read through a cast to CalculationTimeBookingDto; a
            // booking of any other runtime type makes the cast throw InvalidCastException.
            IEnumerable<IGrouping<long, TimeBookingDto>> enumerable = timeBookings.GroupBy(timeBooking => ((CalculationTimeBookingDto)timeBooking).StaffId);
            if (dayType == DayType.WorkingDay)
            {
                IList<TimeBookingDto> timeBookingDtoList = new List<TimeBookingDto>();
                foreach (IGrouping<long, TimeBookingDto> grouping in enumerable)
                {
                    long key = grouping.Key;
                    // SingleOrDefault expects at most one range per staff id and throws if two
                    // share the same id.
                    WorkingDayRange day = workingDayRanges.SingleOrDefault(x => x.StaffId == key);
                    IEnumerable<TimeBookingDto> collection =
                        from timeBooking in grouping
                        where day.WorkingDaysAsTimeFrame.HasInside(timeBooking.RelevantTimestamp.DateTime)
                        select timeBooking;
                    timeBookingDtoList.AddRange<TimeBookingDto>(collection);
                }
                // Only staff with at least one loaded booking produce a group, so staff without
                // bookings add nothing to the list.
                return timeBookingDtoList;
            }
            // Calendar-day path: no per-staff filtering, the combined frame already matches the
            // requested dates.
            return timeBookings;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForMonthAsync(
            CalculationMonthDto calculationMonth, long staffId, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.Ignored,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            MonthDefinitionDto monthDefinition = await ContractAnalysisCore.GetMonthDefinitionAsync(calculationMonth, staffId, cancellationToken);
            // A calendar month is read by calendar days; every other month type is treated as
            // working days.
            DayType dayType = calculationMonth.Type == MonthType.CalendarMonth ? DayType.CalendarDay : DayType.WorkingDay;
            // The month definition from contract analysis supplies the actual dates, which may
            // differ from the nominal month in calculationMonth.
            return await GetTimeBookingsForDatesForSingleStaffAsync(monthDefinition.ToDateFrame(), dayType, staffId, deletionState, cancellationToken);
        }

        /// <inheritdoc />
        public Task<bool> AreTimeBookingsForCalendarDayAvailableAsync(
            long staffId, Date calendarDate, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A calendar day is checked over its plain time frame, unlike the working-day variant
            // below.
            return timeBookingDataAccessor.AreTimeBookingsInIntervalAvailableAsync(staffId, calendarDate.ToTimeFrame(), cancellationToken);
        }

        /// <inheritdoc />
        public async Task<bool> AreTimeBookingsForWorkingDayAvailableAsync(
            long staffId, Date workingDay, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The working day's validity period comes from the contract and can extend past the
            // calendar date, for example a night shift ending the next morning.
            WorkingDayDefinitionDto dayDefinition = await ContractAnalysisCore.GetWorkingDayDefinitionAsync(staffId, workingDay, cancellationToken);
            return await timeBookingDataAccessor.AreTimeBookingsInIntervalAvailableAsync(staffId, dayDefinition.ValidityTimePeriod, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<IDictionary<Date, bool?>> AreTimeBookingsForWorkingDayRangeAvailableAsync(
            long staffId, IDateFrame workingDays, CancellationToken cancellationToken = default(CancellationToken))
        {
            IEnumerable<WorkingDayDefinitionDto> dayDefinitions;
            try
            {
                // Only StaffNotFoundException is caught; any other failure from contract analysis
                // propagates to the caller.
                dayDefinitions = await ContractAnalysisCore.GetWorkingDayDefinitionsAsync(staffId, workingDays, cancellationToken);
            }
            catch (StaffNotFoundException)
            {
                // Unknown staff yields null for every requested date instead of an error. For
                // example, a three-day frame gives three entries, all null.
                return workingDays.ToDictionary(x => x, y => default(bool?));
            }

            // Maps each valid day's validity period back to its date, so results from the interval
            // query can be reported by date.
            IDictionary<ITimeFrame, Date> timeRangesOfWorkingDays = new Dictionary<ITimeFrame, Date>();
            foreach (Date workingDay in workingDays)
            {
                Date day = workingDay;
                // SingleOrDefault throws if contract analysis returns two definitions for the same
                // date.
                WorkingDayDefinitionDto definitionDto = dayDefinitions.SingleOrDefault(x => x.Date == day);
                // Days with no definition or an invalid one are not queried at all and are filled
                // with null further down.
                if (definitionDto != null && definitionDto.IsValid)
                    timeRangesOfWorkingDays.Add(definitionDto.ValidityTimePeriod, workingDay);
            }
            // A single storage call checks all collected periods at once instead of one call per
            // day.
            IDictionary<ITimeFrame, bool> dictionary = await timeBookingDataAccessor.AreTimeBookingsInIntervalsAvailableAsync(staffId, timeRangesOfWorkingDays.Keys, cancellationToken);
            IDictionary<Date, bool?> resultTimeBookingAvailabilities = new Dictionary<Date, bool?>();
            foreach (ITimeFrame key in dictionary.Keys)
            {
                Date date;
                // Each returned frame is looked up in the map to recover its date, and the
                // accessor's boolean for that frame becomes the date's value.
                bool? nullable = timeRangesOfWorkingDays.TryGetValue(key, out date) ? new bool?(dictionary[key]) : new bool?(false);
                resultTimeBookingAvailabilities.Add(date, nullable);
            }
            // Adds null for every requested day not yet present, so the result holds one entry per
            // requested date. For example, with 3 days where day 2 is invalid, days 1 and 3 come
            // from the query and day 2 is null.
            foreach (Date workingDay in (IEnumerable<Date>)workingDays)
            {
                if (!resultTimeBookingAvailabilities.ContainsKey(workingDay))
                    resultTimeBookingAvailabilities.Add(workingDay, new bool?());
            }
            return resultTimeBookingAvailabilities;
        }

        /// <inheritdoc />
        public Task<bool> AreTimeBookingsInIntervalAvailableAsync(
            long staffId, ITimeFrame interval, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Direct forward for an arbitrary interval, with no contract or working-day lookup.
            return timeBookingDataAccessor.AreTimeBookingsInIntervalAvailableAsync(staffId, interval, cancellationToken);
        }

        /// <inheritdoc />
        public Task<IDictionary<ITimeFrame, bool>> AreTimeBookingsInIntervalsAvailableAsync(
            long staffId, IEnumerable<ITimeFrame> intervals, CancellationToken cancellationToken = default(CancellationToken))
        {
            return timeBookingDataAccessor.AreTimeBookingsInIntervalsAvailableAsync(staffId, intervals, cancellationToken);
        }

        /// <inheritdoc />
        public Task<IEnumerable<TimeBookingDto>> GetLastTimeBookingsOfAllStaffAsync(
            DateTime timestamp, int maximalAmount, CancellationToken cancellationToken = default(CancellationToken))
        {
            // maximalAmount and the timestamp are passed unchanged; how many bookings come back
            // per staff member is decided by the data accessor.
            return timeBookingDataAccessor.GetLastTimeBookingsOfAllStaffAsync(timestamp, maximalAmount, cancellationToken);
        }

        /// <inheritdoc />
        public Task<bool> IsTimeBookingAvailableAsync(
            long staffId, DateTimeOffset timestamp, BookingType bookingType, BookingOriginType origin, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Matches on staff, exact timestamp, booking type and origin together, all delegated
            // to the data accessor.
            return timeBookingDataAccessor.IsTimeBookingAvailableAsync(staffId, timestamp, bookingType, origin, cancellationToken);
        }

        /// <inheritdoc />
        public Task<IEnumerable<TimeBookingDto>> GetLastTimeBookingsOfStaffBeforeTimestampAsync(long staffId,
            DateTimeOffset timestamp, int limit, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.Ignored,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The limit and the deletion-state filter are applied by the data accessor, not here.
            return timeBookingDataAccessor.GetLastTimeBookingsOfStaffBeforeTimestampAsync(staffId, timestamp, limit, deletionState, cancellationToken);
        }
        #endregion Methods
    }
}
