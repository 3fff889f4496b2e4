namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
    using IXSALIA.TMWeb.TMWebModel.TimeAccount.TimeAccountList;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an interface for all time account related functions.
    ///</summary>
    public interface ITimeAccountListCore
    {
        /// <summary>
        /// Generates the time account list for a specified <see cref="StaffDto">staff</see> for a specified month asynchronously.
        ///</summary>
        /// <param name="month"><see cref="CalculationMonthDto"/> to generate time account list for staff for.</param>
        /// <param name="staffId">ID of <see cref="StaffDto"/> to generate time account list for staff for.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<TimeAccountCourseOfStaffForMonthDto> GenerateTimeAccountListForSingleStaffAsync(
            CalculationMonthDto month,
            long staffId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates a list of time account lists which contains each <see cref="StaffDto">staff</see> for a specified month 
        /// asynchronously.
        ///</summary>
        /// <param name="month"><see cref="CalculationMonthDto"/> to generate time account list for staff for.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IList<TimeAccountCourseOfStaffForMonthDto>> GenerateTimeAccountListForAllStaffAsync(
            CalculationMonthDto month,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates a list of time account lists which contains the containing <see cref="StaffDto">staff</see> of the 
        /// <see cref="StaffGroupDto">staff group</see> with the given ID for a specified month asynchronously.
        ///</summary>
        /// <param name="month"><see cref="CalculationMonthDto"/> to generate time account list for staff for.</param>
        /// <param name="staffGroupId">ID of <see cref="StaffGroupDto">staff group</see> to retrieve containing staff of.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IList<TimeAccountCourseOfStaffForMonthDto>> GenerateTimeAccountListForStaffOfStaffGroupAsync(
            CalculationMonthDto month,
            long staffGroupId,
            CancellationToken cancellationToken = default);
    }
}
