using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection
{
    /// <summary>
    /// Provides all means of methods necessary to manage time account corrections.
    /// </summary>
    public interface ITimeAccountCorrectionCore : ITMWebObservable<
            IEnumerable<VariableTimeAccountCorrectionChangedEvent>
        >, ITMWebObservable<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>
    {
        #region ...CalculationTimeAccountCorrection...

        /// <summary>
        /// Gets the time account corrections, that are relevant for calculating the staff calculation for the specified staff and the working days.
        /// </summary>
        /// <param name="staffIds">A <see cref="IEnumerable{T}"/> of <see cref="long"/>s representing the staff.</param>
        /// <param name="workingDays">A <see cref="IDateFrame"/> representing the working days.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="CalculationTimeAccountCorrectionsDto"/> representing the relevant time account corrections.</returns>
        Task<CalculationTimeAccountCorrectionsDto> GetCalculationTimeAccountCorrectionsOfStaffOnWorkingDaysAsync(
            IEnumerable<long> staffIds,
            IDateFrame workingDays,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the time account corrections of the staff.
        /// </summary>
        /// <param name="staffIds">A <see cref="IEnumerable{T}"/> of <see cref="long"/>s representing the staff.</param>
        /// <param name="workingDays">A <see cref="IDateFrame"/> representing the working days</param>
        /// <returns>A <see cref="TimeAccountCorrectionsDto"/> representing the time account corrections.</returns>
        TimeAccountCorrectionsDto GetTimeAccountCorrections(IEnumerable<long> staffIds,
            IDateFrame workingDays);

        /// <summary>
        /// Gets the variable and fixed time account corrections of the staff.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="year">An <see cref="int"/> representing the year.</param>
        /// <param name="month">A <see cref="YearMonth"/> representing the month (Optional)</param>
        /// <param name="day">An <see cref="int"/> representing the day (Optional).</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="TimeAccountCorrectionsDto"/> representing the time account corrections.</returns>
        Task<TimeAccountCorrectionsDto> GetTimeAccountCorrectionsAsync(
            long staffId,
            int year,
            YearMonth? month = null,
            int? day = null,
            CancellationToken cancellationToken = default
        );

        #endregion

        #region ...VariableTimeAccountCorrectionManagement...

        /// <summary>
        /// Gets the <see cref="VariableTimeAccountCorrectionDto"/> corresponding to the specified identifier.
        /// </summary>
        /// <param name="variableTimeAccountCorrectionId">
        /// A <see cref="long"/> representing the variable time account correction identifier.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="VariableTimeAccountCorrectionDto"/> representing the variable time
        /// account correction corresponding to the specified identifier. If it does not exist, it will be null.
        /// </returns>
        Task<VariableTimeAccountCorrectionDto> GetVariableTimeAccountCorrectionAsync(
            long variableTimeAccountCorrectionId,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the variable time account corrections of the staff.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="year">An <see cref="int"/> representing the year.</param>
        /// <param name="month">A <see cref="YearMonth"/> representing the month (Optional)</param>
        /// <param name="day">An <see cref="int"/> representing the day (Optional).</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="VariableTimeAccountCorrectionDto"/>s representing the
        /// variable time account corrections.</returns>
        Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(
            long staffId,
            int year,
            YearMonth? month = null,
            int? day = null,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the variable time account corrections of the staff.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="firstWorkingDay">A <see cref="Date"/> representing the first working day.</param>
        /// <param name="lastWorkingDay">A <see cref="Date"/> representing the last working day.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="VariableTimeAccountCorrectionDto"/>s representing the
        /// variable time account corrections.</returns>
        Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(
            long staffId,
            Date firstWorkingDay,
            Date lastWorkingDay,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the variable time account corrections of the staff.
        /// </summary>
        /// <param name="staffIds">A <see cref="IEnumerable{T}"/> of <see cref="long"/>s representing the staff.</param>
        /// <param name="firstWorkingDay">A <see cref="Date"/> representing the first working day.</param>
        /// <param name="lastWorkingDay">A <see cref="Date"/> representing the last working day.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="VariableTimeAccountCorrectionDto"/>s representing the
        /// variable time account corrections.</returns>
        Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(
            IEnumerable<long> staffIds,
            Date firstWorkingDay,
            Date lastWorkingDay,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Creates a <see cref="VariableTimeAccountCorrectionDto"/> with the specified parameters.
        /// </summary>
        /// <param name="timeAccountCorrectionToCreate">
        /// A <see cref="VariableTimeAccountCorrectionDto"/> representing the
        /// variable time account correction to create.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="VariableTimeAccountCorrectionDto"/> representing the
        /// created variable time account correction.
        /// If it couldn't be created, it will be null.
        /// </returns>
        Task<VariableTimeAccountCorrectionDto> CreateVariableTimeAccountCorrectionAsync(
            VariableTimeAccountCorrectionDto timeAccountCorrectionToCreate,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Edits a <see cref="VariableTimeAccountCorrectionDto"/> with the specified parameters.
        /// </summary>
        /// <param name="timeAccountCorrectionToEdit">
        /// A <see cref="VariableTimeAccountCorrectionDto"/> representing the
        /// variable time account correction to edit.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="VariableTimeAccountCorrectionDto"/> representing the
        /// edited variable time account correction.
        /// If it couldn't be edited, it will be null.
        /// </returns>
        Task<VariableTimeAccountCorrectionDto> EditVariableTimeAccountCorrectionAsync(
            VariableTimeAccountCorrectionDto timeAccountCorrectionToEdit,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Deletes a <see cref="VariableTimeAccountCorrectionDto"/> with the specified parameters.
        /// </summary>
        /// <param name="timeAccountCorrectionId">
        /// A <see cref="long"/> representing the
        /// identifier of the variable time account correction.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="VariableTimeAccountCorrectionDto"/> representing the
        /// deleted variable time account correction.
        /// If it couldn't be deleted, it will be null.
        /// </returns>
        Task<VariableTimeAccountCorrectionDto> DeleteVariableTimeAccountCorrectionAsync(
            long timeAccountCorrectionId,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets an <see cref="ObjectManipulabilityDto"/> that contains information about the editability of the
        /// variable time account correction with the specified identifier.
        /// </summary>
        /// <param name="variableTimeAccountCorrectionId">
        /// A <see cref="long"/> representing the variable time account correction identifier.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="ObjectManipulabilityDto"/> representing the editability of a variable
        /// time account correction.
        /// </returns>
        Task<ObjectManipulabilityDto> GetVariableTimeAccountCorrectionEditabilityWithReasonsAsync(
            long variableTimeAccountCorrectionId,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets an <see cref="ObjectManipulabilityDto"/> that contains information about the removability of the
        /// variable time account correction with the specified identifier.
        /// </summary>
        /// <param name="variableTimeAccountCorrectionId">
        /// A <see cref="long"/> representing the
        /// variable time account correction identifier.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="ObjectManipulabilityDto"/> representing the removability of a variable
        /// time account correction information.
        /// </returns>
        Task<ObjectManipulabilityDto> GetVariableTimeAccountCorrectionRemovabilityWithReasonsAsync(
            long variableTimeAccountCorrectionId,
            CancellationToken cancellationToken = default
        );

        #endregion

        #region ...FixedTimeAccountCorrectionManagement...

        /// <summary>
        /// Gets the <see cref="FixedTimeAccountCorrectionDto"/> corresponding to the specified identifier.
        /// </summary>
        /// <param name="timeAccountCorrectionId">A <see cref="long"/> representing the identifier.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="FixedTimeAccountCorrectionDto"/> representing the fixed time account
        /// correction corresponding to the specified identifier. If it does not exist, it will be null.
        /// </returns>
        Task<FixedTimeAccountCorrectionDto> GetFixedTimeAccountCorrectionAsync(
            long timeAccountCorrectionId,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the fixed time account correction of the staff on the specified working day,
        /// if there is any.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="date">A <see cref="Date"/> representing the working day.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="FixedTimeAccountCorrectionDto"/> representing the fixed time account correction of the staff on the
        /// specified date.
        /// If there is none, it will be null.</returns>
        Task<FixedTimeAccountCorrectionDto> GetFixedTimeAccountCorrectionOnDateAsync(
            long staffId,
            Date date,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the fixed time account correction of the staff in the specified calculation month.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="month">A <see cref="CalculationMonthDto"/> representing the month.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="FixedTimeAccountCorrectionDto"/> representing the fixed time account
        /// corrections.</returns>
        Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsInMonthAsync(
            long staffId,
            CalculationMonthDto month,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the fixed time account correction of the staff in the specified year.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="year">A <see cref="Eq3Year"/> representing the year.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="FixedTimeAccountCorrectionDto"/> representing the fixed time account
        /// corrections.</returns>
        Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsInYearAsync(
            long staffId,
            Eq3Year year,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the fixed time account correction of the staff per the timeframe.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="dates">A <see cref="IDateFrame"/> representing the dates.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="FixedTimeAccountCorrectionDto"/> representing the fixed time account
        /// correction.</returns>
        Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsAsync(
            long staffId,
            IDateFrame dates,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the fixed time account correction of the staff per the timeframe.
        /// </summary>
        /// <param name="staffIds">A <see cref="IEnumerable{T}"/> of <see cref="long"/>s representing the staff.</param>
        /// <param name="dates">A <see cref="IDateFrame"/> representing the dates.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="FixedTimeAccountCorrectionDto"/> representing the
        /// fixed time account correction.</returns>
        Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsAsync(
            IEnumerable<long> staffIds,
            IDateFrame dates,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Determines whether a <see cref="FixedTimeAccountCorrectionDto"/> exists for the staff on the date.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="date">A <see cref="Date"/> representing the date.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task"/> of <see cref="bool"/> whether a fixed time account correction exists for the staff on the date.
        /// </returns>
        Task<bool> IsFixedTimeAccountCorrectionExistingOnDateForStaffAsync(
            long staffId,
            Date date,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Creates a <see cref="FixedTimeAccountCorrectionDto"/> with the specified parameters.
        /// </summary>
        /// <param name="timeAccountCorrectionToCreate">
        /// A <see cref="CreateFixedTimeAccountCorrectionDto"/> representing the
        /// fixed time account correction to create.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="FixedTimeAccountCorrectionDto"/> representing the
        /// created fixed time account correction.
        /// If it couldn't be created, it will be null.
        /// </returns>
        Task<FixedTimeAccountCorrectionDto> CreateFixedTimeAccountCorrectionAsync(
            CreateFixedTimeAccountCorrectionDto timeAccountCorrectionToCreate,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Edits a <see cref="FixedTimeAccountCorrectionDto"/> with the specified parameters.
        /// </summary>
        /// <param name="timeAccountCorrectionToEdit">
        /// A <see cref="EditFixedTimeAccountCorrectionDto"/> representing the
        /// fixed time account correction to edit.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="FixedTimeAccountCorrectionDto"/> representing the
        /// edited fixed time account correction.
        /// If it couldn't be edited, it will be null.
        /// </returns>
        Task<FixedTimeAccountCorrectionDto> EditFixedTimeAccountCorrectionAsync(
            EditFixedTimeAccountCorrectionDto timeAccountCorrectionToEdit,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Deletes a <see cref="FixedTimeAccountCorrectionDto"/> with the specified parameters.
        /// </summary>
        /// <param name="timeAccountCorrectionId">
        /// A <see cref="long"/>
        /// representing the identifier of the fixed time account correction.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="FixedTimeAccountCorrectionDto"/> representing the
        /// deleted fixed time account correction.
        /// If it couldn't be deleted, it will be null.
        /// </returns>
        Task<FixedTimeAccountCorrectionDto> DeleteFixedTimeAccountCorrectionAsync(
            long timeAccountCorrectionId,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets an <see cref="ObjectManipulabilityDto"/> that contains information about the editability of the
        /// fixed time account correction with the specified identifier.
        /// </summary>
        /// <param name="fixedTimeAccountCorrectionId">A <see cref="long"/> representing the fixed time account correction identifier.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="ObjectManipulabilityDto"/> representing the editability of a fixed
        /// time account correction.
        /// </returns>
        Task<ObjectManipulabilityDto> GetFixedTimeAccountCorrectionEditabilityWithReasonsAsync(
            long fixedTimeAccountCorrectionId,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets an <see cref="ObjectManipulabilityDto"/> that contains information about the removability of the
        /// fixed time account correction with the specified identifier.
        /// </summary>
        /// <param name="fixedTimeAccountCorrectionId">
        /// A <see cref="long"/> representing the fixed time account correction identifier.
        /// </param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>
        /// A <see cref="Task{T}"/> of <see cref="ObjectManipulabilityDto"/> representing the removability of a fixed
        /// time account correction information.
        /// </returns>
        Task<ObjectManipulabilityDto> GetFixedTimeAccountCorrectionRemovabilityWithReasonsAsync(
            long fixedTimeAccountCorrectionId,
            CancellationToken cancellationToken = default
        );

        #endregion

        #region ...AutoTimeAccountCorrectionManagement...

        /// <summary>
        /// Gets the automatic variable time account corrections of the staff member from the manual variable time account
        /// corrections.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="dates">A <see cref="IDateFrame"/> representing the dates.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="AutoVariableTimeAccountCorrectionDto"/>s representing the
        /// automatic variable time account corrections.</returns>
        Task<IEnumerable<AutoVariableTimeAccountCorrectionDto>> GetAutoVariableTimeAccountCorrectionsAsync(
            long staffId,
            IDateFrame dates,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the automatic fixed time account corrections of the staff member from manual variable time account
        /// corrections.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff member.</param>
        /// <param name="dates">A <see cref="IDateFrame"/> representing the dates.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="AutoFixedTimeAccountCorrectionDto"/>s representing the
        /// automatic fixed time account corrections.</returns>
        Task<IEnumerable<AutoFixedTimeAccountCorrectionDto>> GetAutoFixedTimeAccountCorrectionsAsync(
            long staffId,
            IDateFrame dates,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Gets the automatic included overtime time account corrections of the staff member from manual included
        /// overtime time account corrections.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="dates">A <see cref="IDateFrame"/> representing the dates.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task{T}"/> of <see cref="IEnumerable{T}"/> of <see cref="AutoIncludedOvertimeTimeAccountCorrectionDto"/>s representing
        /// the automatic included overtime time account corrections.</returns>
        Task<IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto>> GetAutoIncludedOvertimeTimeAccountCorrectionsAsync(
            long staffId,
            IDateFrame dates,
            CancellationToken cancellationToken = default
        );

        #endregion
    }
}
