using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection {
    /// <summary>
    /// Provides all means of methods necessary to get calculated time account corrections.
    /// </summary>
    public interface ICalculatedTimeAccountCorrectionCore {

        #region ...TimeAccountCorrection...

        /// <summary>
        /// Gets the calculated time account corrections of the staff.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="year">An <see cref="int"/> representing the year.</param>
        /// <param name="month">A <see cref="YearMonth"/> representing the month (Optional).</param>
        /// <param name="day">An <see cref="int"/> representing the dayof month (Optional).</param>
        /// <param name="onlyConsiderPastWorkingDays">A <see cref="bool"/> whether only past working days should be considered.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="CalculatedTimeAccountCorrectionsOfStaffDto"/> representing
        /// the calculated time account corrections of the staff.</returns>
        Task<CalculatedTimeAccountCorrectionsOfStaffDto> GetCalculatedTimeAccountCorrectionsAsync(
            long staffId,
            int year,
            YearMonth? month = null,
            int? day = null,
            bool onlyConsiderPastWorkingDays = false,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the calculated time account corrections of the staff.
        /// </summary>
        /// <param name="staffIds">A <see cref="IEnumerable{T}"/> of <see cref="long"/>s representing the staff.</param>
        /// <param name="calculationMonths">A <see cref="CalculationMonthRangeDto"/> representing the calculation months.</param>
        /// <param name="onlyConsiderPastWorkingDays">A <see cref="bool"/> whether only past working days should be considered.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="CalculatedTimeAccountCorrectionsOfStaffDto"/>s
        /// representing the calculated time account corrections of the staff.</returns>
        Task<IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto>> GetCalculatedTimeAccountCorrectionsAsync(
            IEnumerable<long> staffIds,
            CalculationMonthRangeDto calculationMonths,
            bool onlyConsiderPastWorkingDays = false,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the calculated time account corrections of the staff.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="calculationMonths">A <see cref="CalculationMonthRangeDto"/> representing the calculation months.</param>
        /// <param name="onlyConsiderPastWorkingDays">A <see cref="bool"/> whether only past working days should be considered.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="CalculatedTimeAccountCorrectionsOfStaffDto"/>
        /// representing the calculated time account corrections of the staff.</returns>
        Task<CalculatedTimeAccountCorrectionsOfStaffDto> GetCalculatedTimeAccountCorrectionsAsync(long staffId,
            CalculationMonthRangeDto calculationMonths, bool onlyConsiderPastWorkingDays = false, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the time calculated account corrections of the staff.
        /// </summary>
        /// <param name="staffIds">A <see cref="IEnumerable{T}"/> of <see cref="long"/>s representing the staff.</param>
        /// <param name="workingDays">A <see cref="IDateFrame"/> representing the first and last working day.</param>
        /// <param name="onlyConsiderPastWorkingDays">A <see cref="bool"/> whether only past working days should be considered.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of
        /// <see cref="CalculatedTimeAccountCorrectionsOfStaffDto"/>s representing the calculated time account corrections
        /// of the staff.</returns>
        Task<IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto>> GetCalculatedTimeAccountCorrectionsAsync(IEnumerable<long> staffIds,
            IDateFrame workingDays, bool onlyConsiderPastWorkingDays = false, CancellationToken cancellationToken = default);

        #endregion
    }
}
