namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
    using IXSALIA.TMWeb.TMWebModel.TimeBooking;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Itenso.TimePeriod;
    using TMWebModel.Staff;

    /// <summary>
    /// Represents an interface for all time booking pair related functions.
    ///</summary>
    public interface ITimeBookingPairCore
    {
        /// <summary>
        /// Generates the <see cref="TimeBookingPairDto"/> object for the given staff on the given day fully asynchronously.
        /// </summary>
        /// <param name="staffId">ID of the <see cref="StaffDto"/> whose <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="workingDay">The <see cref="Date"/> whose <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(
            long staffId,
            Date workingDay,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates the <see cref="TimeBookingPairDto"/> object for the given staff on the given day with the additional input values fully asynchronously.
        ///</summary>
        /// <param name="staffId">ID of the <see cref="StaffDto"/> whose <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="workingDay">The <see cref="Date"/> whose <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<(IEnumerable<TimeBookingPairDto> timeBookingPairs, TimeBookingPairGenerationSecondaryResultsDto timeBookingPairGenerationSecondaryResults)>
            GetTimeBookingPairsWithSecondaryResultsAsync(
                long staffId,
                Date workingDay,
                CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates the <see cref="TimeBookingPairDto"/> objects for the given staff list on the given day fully asynchronously.
        /// </summary>
        /// <param name="staffIds">IDs of the <see cref="StaffDto">staff</see> whose <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="workingDay">The <see cref="Date"/> whose <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(
            IEnumerable<long> staffIds,
            Date workingDay,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates the <see cref="TimeBookingPairDto"/> object for the given staff in the given month fully asynchronously.
        /// </summary>
        /// <param name="staffId">ID of the <see cref="StaffDto"/> whose <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="month">The <see cref="CalculationMonthDto"/> in which the <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(
            long staffId,
            CalculationMonthDto month,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates the <see cref="TimeBookingPairDto"/> object for the given staff in the given month with the additional input values 
        /// fully asynchronously.
        /// </summary>
        /// <param name="staffId">ID of the <see cref="StaffDto"/> whose <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="month">The <see cref="CalculationMonthDto"/> in which the <see cref="TimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<(IEnumerable<TimeBookingPairDto> timeBookingPairs, TimeBookingPairGenerationSecondaryResultsDto timeBookingPairGenerationSecondaryResults)>
            GetTimeBookingPairsWithSecondaryResultsAsync(
                long staffId,
                CalculationMonthDto month,
                CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates the <see cref="TimeBookingPairDto"/> object for the given staff in the given time frame fully asynchronously.
        /// </summary>
        /// <param name="staffId">Staff for whom the pairs are generated.</param>
        /// <param name="workingDays">The time frame in which the pairs are generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(
            long staffId,
            IDateFrame workingDays,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates the <see cref="TimeBookingPairDto"/> objects for the given staff list in the given time frame fully asynchronously.
        ///</summary>
        /// <param name="staffIds">Staffs for whom the pairs are generated.</param>
        /// <param name="workingDays">The time frame in which the pairs are generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(
            IEnumerable<long> staffIds,
            IDateFrame workingDays,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates the <see cref="TimeBookingPairDto"/> object for the given staff list in the given time frame with the additional 
        /// input values fully asynchronously.
        /// </summary>
        /// <param name="staffIds">Staff for whom the pairs are generated.</param>
        /// <param name="workingDays">The time frame in which the pairs are generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<(IEnumerable<TimeBookingPairDto> timeBookingPairs, TimeBookingPairGenerationSecondaryResultsDto timeBookingPairGenerationSecondaryResults)>
            GetTimeBookingPairsWithSecondaryResultsAsync(
                IEnumerable<long> staffIds,
                IDateFrame workingDays,
                CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates the <see cref="AttendanceTimeBookingPairDto"/> objects for the given staff on the given day fully asynchronously.
        ///</summary>
        /// <param name="staffId">ID of the <see cref="StaffDto"/> whose <see cref="AttendanceTimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="workingDay">The <see cref="Date"/> whose <see cref="AttendanceTimeBookingPairDto"/> objects are to be generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<AttendanceTimeBookingPairDto>> GetAttendanceTimeBookingPairsAsync(
            long staffId,
            Date workingDay,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates the <see cref="AttendanceTimeBookingPairDto"/> objects for the given staff in the given time frame fully asynchronously.
        ///</summary>
        /// <param name="staffId">Staff for whom the pairs are generated.</param>
        /// <param name="workingDays">The time frame in which the pairs are generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<AttendanceTimeBookingPairDto>> GetAttendanceTimeBookingPairsAsync(
            long staffId,
            IDateFrame workingDays,
            CancellationToken cancellationToken = default);
    }
}
