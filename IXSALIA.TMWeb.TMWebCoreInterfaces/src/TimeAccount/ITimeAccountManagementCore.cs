using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount {
    /// <summary>
    /// Provides all means of methods necessary to manage the time accounts.
    /// </summary>
    public interface ITimeAccountManagementCore {
        #region ...Settings...

        /// <summary>
        /// Gets the the time account setting of the staff.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="TimeAccountSettingsDto"/> representing the time account setting
        /// of the specified staff.</returns>
        Task<TimeAccountSettingsDto> GetTimeAccountSettingsOfStaffAsync(long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the less detailed time account settings of the specified staff.
        /// </summary>
        /// <param name="staffIds">A <see cref="IEnumerable{T}"/> of <see cref="long"/>s representing the staff IDs.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="TimeAccountSettingsDto"/>
        /// representing the time account settings of the specified staff.</returns>
        Task<IEnumerable<TimeAccountSettingsDto>> GetTimeAccountSettingsOfStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the less detailed time account settings of all staff.
        /// </summary>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="TimeAccountSettingsDto"/>
        /// representing the time account settings of all staff.</returns>
        Task<IEnumerable<TimeAccountSettingsDto>> GetTimeAccountSettingsOfAllStaffAsync(CancellationToken cancellationToken = default);

        #endregion

        #region ...Opened...

        /// <summary>
        /// Determines whether the time account of the staff is opened at the timestamp.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="timestamp">A <see cref="System.DateTime"/> representing the timestamp.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="bool"/> whether the time account of the staff is opened at the timestamp.</returns>
        Task<bool> IsTimeAccountOpenedAtTimestampAsync(long staffId, System.DateTime timestamp, CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the time account of the staff is opened at the timestamp.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="timestamp">A <see cref="System.DateTime"/> representing the timestamp.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task"/>.</returns>
        /// <exception cref="TimeAccountNotOpenedException">Is thrown when the time account of the staff is not opened
        /// at the timestamp.</exception>
        Task CheckIsTimeAccountOpenedAtTimestampAsync(long staffId, System.DateTime timestamp, CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the time account of the staff is opened within the validity-datetime-frame of the
        /// working day.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="workingDay">A <see cref="Date"/> representing the working day.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="bool"/> whether the time account of the staff is opened
        /// within the validity-datetime-frame of the working day at the timestamp.</returns>
        Task<bool> IsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the time account of the staff is opened within the validity-datetime-frame of the
        /// working day.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="workingDay">A <see cref="Date"/> representing the working day.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task"/>.</returns>
        /// <exception cref="TimeAccountNotOpenedException">Is thrown when the time account of the staff is not opened
        /// within the validity-datetime-frame of the working day.</exception>
        Task CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the time account of the staff is opened at the working day.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="workingDay">A <see cref="Date"/> representing the working day.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="bool"/> whether the time account of the staff is opened
        /// within the validity-datetime-frame of the working day at the timestamp.</returns>
        Task<bool> IsTimeAccountOpenedAtWorkingDayAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the time account of the staff is opened at the working day.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="workingDay">A <see cref="Date"/> representing the working day.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task"/>.</returns>
        /// <exception cref="TimeAccountNotOpenedException">Is thrown when the time account of the staff is not opened
        /// within the validity-datetime-frame of the working day.</exception>
        Task CheckIsTimeAccountOpenedAtWorkingDayAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the time account of the staff are opened at the working day of the staff.
        /// </summary>
        /// <param name="staffWithWorkingDays">A <see cref="IDictionary{TKey,TValue}"/> with as <see cref="long"/>s representing
        /// the staff IDs as the keys and the <see cref="Date"/>s representing the working day as the value.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task"/>.</returns>
        /// <exception cref="TimeAccountNotOpenedException">Is thrown when at least one time account of the staff is not opened
        /// within the validity-datetime-frame of the working day.</exception>
        Task CheckAreTimeAccountOpenedAtWorkingDayForStaffAsync(IDictionary<long, Date> staffWithWorkingDays, CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the time account of the staff are opened at the working day of the staff.
        /// </summary>
        /// <param name="staffWithWorkingDays">A <see cref="IDictionary{TKey,TValue}"/> with as <see cref="long"/>s representing
        /// the staff IDs as the keys and the <see cref="Date"/>s representing the working day as the value.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IDictionary{TKey,TValue}"/> with as <see cref="long"/>s representing the
        /// staff IDs as the keys and a <see cref="bool"/> whether the time account is opened at the provided working day
        /// for the staff.</returns>
        Task<IDictionary<long, bool>> AreTimeAccountOpenedAtWorkingDayForStaffAsync(IDictionary<long, Date> staffWithWorkingDays,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the time account of the staff is opened in interval 
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="interval">A <see cref="ITimeFrame"/> representing the interval.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="bool"/> whether the time account of the staff is opened in
        /// interval.</returns>
        Task<bool> IsTimeAccountOpenedInIntervalAsync(long staffId, ITimeFrame interval, CancellationToken cancellationToken = default);

        #endregion

        #region ...OpenedState...

        /// <summary>
        /// Gets the <see cref="IDateFrame"/> the time account of the staff is closed.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IDateFrame"/> representing the working days if the time account
        /// is closed.</returns>
        Task<IDateFrame> GetDateFrameForClosedTimeAccountOfStaffAsync(long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the contract is assigned during a closed time account.
        /// </summary>
        /// <param name="contractId">A <see cref="long"/> representing the contract.</param>
        /// <returns>A <see cref="bool"/> whether the contract is assigned during a closed time account.</returns>
        bool IsContractAssignedDuringClosedTimeAccount(long contractId);

        /// <summary>
        /// Gets the latest closing date.
        /// </summary>
        /// <returns>A <see cref="Date"/> representing the latest closing date, if there is any.</returns>
        Date? GetLatestClosingDate();

        /// <summary>
        /// Gets the closed working days if the time account of the staff is closed.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="ITimeFrame"/> representing the working days if the time account
        /// is closed.</returns>
        Task<ITimeFrame> GetTimeFrameForClosedTimeAccountsForStaffAsync(long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the closed working days by all staff if the time accounts of the staff is closed.
        /// </summary>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> with as <see cref="long"/>s representing
        /// the staff IDs as the keys and the <see cref="ITimeFrame"/>s representing the closed working days as the value.</returns>
        Task<IDictionary<long, ITimeFrame>> GetTimeFrameForClosedTimeAccountsForAllStaffAsync(CancellationToken cancellationToken = default);

        #endregion

        #region ...Overview...

        /// <summary>
        /// Gets the time account overview of the specified staff.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="TimeAccountOverviewDto"/> representing the time account
        /// overview of the specified staff.</returns>
        Task<TimeAccountOverviewDto> GetTimeAccountOverviewForSingleStaffAsync(long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the time account overview of all staff.
        /// </summary>
        /// <param name="staffActivity">A <see cref="bool"/> whether only activ staff will be considered, if null all staff
        /// regardless of the activity state will be considered (Default: true).</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="TimeAccountOverviewDto"/>
        /// representing the time account overview of all staff.</returns>
        Task<IEnumerable<TimeAccountOverviewDto>> GetTimeAccountOverviewForAllStaffAsync(bool? staffActivity = true, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the time account overview of all staff of the staff-group..
        /// </summary>
        /// <param name="staffGroupId">A <see cref="long"/> representing the staff group.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="TimeAccountOverviewDto"/>
        /// representing the time account overview of all staff.</returns>
        Task<IEnumerable<TimeAccountOverviewDto>> GetTimeAccountOverviewForStaffOfStaffGroupAsync(long staffGroupId, CancellationToken cancellationToken = default);

        #endregion

        #region ...StaffCloseOpen...

        /// <summary>
        /// Gets the close time account for date state for the staff.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="date">A <see cref="Date"/> representing the date.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="CloseTimeAccountForDateStateType"/> representing the close time
        /// account for date state for the staff.</returns>
        Task<CloseTimeAccountForDateStateType> GetCloseTimeAccountForDateStateAsync(long staffId, Date date, CancellationToken cancellationToken = default);

        /// <summary>
        /// Closes the time account of the staff for the date.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="date">A <see cref="Date"/> representing the date.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="CloseTimeAccountResultDto"/> representing the result.</returns>
        Task<CloseTimeAccountResultDto> CloseTimeAccountOfSingleStaffForDateAsync(long staffId, Date date, CancellationToken cancellationToken = default);

        /// <summary>
        /// Closes the time account of the staff for the calculation month.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="calculationMonth">A <see cref="CalculationMonthDto"/> representing the calculation month.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="CloseTimeAccountResultDto"/> representing the result.</returns>
        Task<CloseTimeAccountResultDto> CloseTimeAccountOfSingleStaffForCalculationMonthAsync(long staffId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);

        /// <summary>
        /// Closes the time account of all staff for the date.
        /// </summary>
        /// <param name="date">A <see cref="Date"/> representing the date.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="CloseTimeAccountResultDto"/>
        /// representing the resultss.</returns>
        Task<IEnumerable<CloseTimeAccountResultDto>> CloseTimeAccountOfAllStaffForDateAsync(Date date, CancellationToken cancellationToken = default);

        /// <summary>
        /// Closes the time account of all staff for the calculation month.
        /// </summary>
        /// <param name="calculationMonth">A <see cref="CalculationMonthDto"/> representing the calculation month.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="CloseTimeAccountResultDto"/>
        /// representing the resultss.</returns>
        Task<IEnumerable<CloseTimeAccountResultDto>> CloseTimeAccountOfAllStaffForCalculationMonthAsync(CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);

        /// <summary>
        /// Closes the time account of the staff laying in the staff group for the date.
        /// </summary>
        /// <param name="staffGroupId">A <see cref="long"/> representing the staff group.</param>
        /// <param name="date">A <see cref="Date"/> representing the date.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="CloseTimeAccountResultDto"/>
        /// representing the results.</returns>
        Task<IEnumerable<CloseTimeAccountResultDto>> CloseTimeAccountOfStaffOfStaffGroupForDateAsync(long staffGroupId, Date date, CancellationToken cancellationToken = default);

        /// <summary>
        /// Closes the time account of the staff laying in the staff group for the calculation month.
        /// </summary>
        /// <param name="staffGroupId">A <see cref="long"/> representing the staff group.</param>
        /// <param name="calculationMonth">A <see cref="CalculationMonthDto"/> representing the calculation month.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="CloseTimeAccountResultDto"/> 
        /// representing the results.</returns>
        Task<IEnumerable<CloseTimeAccountResultDto>> CloseTimeAccountOfStaffOfStaffGroupForCalculationMonthAsync(long staffGroupId, CalculationMonthDto calculationMonth,
            CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Closes the time account of the staff for the evaluation month, that needs to be fully closed.
        /// </summary>
        /// <param name="staffIds">A <see cref="IEnumerable{T}"/> of <see cref="long"/> representing the staff IDs.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task"/></returns>
        /// <remarks>That is only functional for the calculation month, which are needed for the evaluation month:
        /// current and previous.</remarks>
        Task CloseTimeAccountAfterCompletedEvaluationMonthsAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Opens the time account of the staff for the date.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="date">A <see cref="Date"/> representing the date.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="OpenTimeAccountResultDto"/> representing the result.</returns>
        Task<OpenTimeAccountResultDto> OpenTimeAccountOfSingleStaffForDateAsync(long staffId, Date date, CancellationToken cancellationToken = default);

        /// <summary>
        /// Opens the time account of the staff for the calculation month.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="calculationMonth">A <see cref="CalculationMonthDto"/> representing the calculation month.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="OpenTimeAccountResultDto"/> representing the result.</returns>
        Task<OpenTimeAccountResultDto> OpenTimeAccountOfSingleStaffForCalculationMonthAsync(long staffId,
            CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);

        /// <summary>
        /// Opens the time account of all staff for the date.
        /// </summary>
        /// <param name="date">A <see cref="Date"/> representing the date.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="OpenTimeAccountResultDto"/>
        /// representing the resultss.</returns>
        Task<IEnumerable<OpenTimeAccountResultDto>> OpenTimeAccountOfAllStaffForDateAsync(Date date, CancellationToken cancellationToken = default);

        /// <summary>
        /// Opens the time account of all staff for the calculation month.
        /// </summary>
        /// <param name="calculationMonth">A <see cref="CalculationMonthDto"/> representing the calculation month.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="OpenTimeAccountResultDto"/>
        /// representing the resultss.</returns>
        Task<IEnumerable<OpenTimeAccountResultDto>> OpenTimeAccountOfAllStaffForCalculationMonthAsync(CalculationMonthDto calculationMonth,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Opens the time account of the staff laying in the staff group for the date.
        /// </summary>
        /// <param name="staffGroupId">A <see cref="long"/> representing the staff group.</param>
        /// <param name="date">A <see cref="Date"/> representing the date.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="OpenTimeAccountResultDto"/>
        /// representing the reusults.</returns>
        Task<IEnumerable<OpenTimeAccountResultDto>> OpenTimeAccountOfStaffOfStaffGroupForDateAsync(long staffGroupId,
            Date date, CancellationToken cancellationToken = default);

        /// <summary>
        /// Opens the time account of the staff laying in the staff group for the calculation month.
        /// </summary>
        /// <param name="staffGroupId">A <see cref="long"/> representing the staff group.</param>
        /// <param name="calculationMonth">A <see cref="CalculationMonthDto"/> representing the calculation month.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="OpenTimeAccountResultDto"/>
        /// representing the reusults.</returns>
        Task<IEnumerable<OpenTimeAccountResultDto>> OpenTimeAccountOfStaffOfStaffGroupForCalculationMonthAsync(long staffGroupId,
            CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);

        #endregion


        #region ...ObjectManipulability...

        /// <summary>
        /// Gets the manipulability of object relates to the time account of the staff.
        /// </summary>
        /// <param name="interval">A <see cref="IDateFrame"/> representing the interval/dates to check.</param>
        /// <param name="staffIds">A <see cref="IEnumerable{T}"/> of <see cref="long"/> representing the staff.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="ObjectManipulabilityDto"/> representing the manipulability object.</returns>
        Task<ObjectManipulabilityDto> GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(IDateFrame interval, IEnumerable<long> staffIds,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the manipulability of object relates to the time account of the staff.
        /// </summary>
        /// <param name="interval">A <see cref="IDateFrame"/> representing the interval/dates to check.</param>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="ObjectManipulabilityDto"/> representing the manipulability object.</returns>
        Task<ObjectManipulabilityDto> GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(IDateFrame interval, long staffId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the manipulability of object relates to the time account of the staff.
        /// </summary>
        /// <param name="allStaffWithDateToCheck">A <see cref="IDictionary{TKey,TValue}"/> with the staff IDs as the keys
        /// and the <see cref="Date"/>s to check as the values.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="ObjectManipulabilityDto"/> representing the manipulability object.</returns>
        Task<ObjectManipulabilityDto> GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(IDictionary<long, Date> allStaffWithDateToCheck,
            CancellationToken cancellationToken = default);

        #endregion
    }
}
