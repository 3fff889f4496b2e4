namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
    using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides special functions for time balance list calculation.
    ///</summary>
    public interface ITimeBalanceListCore
    {
        /// <summary>
        /// Generates a new <see cref="TimeBalanceListDto"/> object filled with the computed results of the time balance list calculation 
        /// with the help of all needed data asynchronously.
        ///</summary>
        /// <param name="staffId">ID of the ID of the staff, whose time balance list is to be generated.</param>
        /// <param name="month"><see cref="CalculationMonthDto"/> of the month in which the time balance list is to be generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<TimeBalanceListDto> GenerateTimeBalanceListAsync(
            long staffId,
            CalculationMonthDto month,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates new <see cref="TimeBalanceListDto">time balance lists</see> for the staffs specified by their IDs for one specified 
        /// <see cref="CalculationMonthDto"/> asynchronously.
        ///</summary>
        /// <param name="staffIds">IDs of the staffs, for which <see cref="TimeBalanceListDto">time balance lists</see> are to be calculated.</param>
        /// <param name="month">The <see cref="CalculationMonthDto"/> in which the <see cref="TimeBalanceListDto">time balance lists</see> are 
        /// to be generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<TimeBalanceListDto>> GenerateTimeBalanceListsAsync(
            IEnumerable<long> staffIds,
            CalculationMonthDto month,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Generates new <see cref="TimeBalanceListDto">time balance lists</see> for the staff specified by its ID for one specified 
        /// <see cref="CalculationMonthRangeDto">month list</see> asynchronously.
        ///</summary>
        /// <param name="staffId">ID of the staff, for which <see cref="TimeBalanceListDto">time balance lists</see> are to be calculated.</param>
        /// <param name="months">The <see cref="CalculationMonthDto"/> in which the <see cref="TimeBalanceListDto">time balance lists</see> are 
        /// to be generated.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<TimeBalanceListDto>> GenerateTimeBalanceListsAsync(
            long staffId,
            CalculationMonthRangeDto months,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Calculates all <see cref="TimeBalanceListDto">staff time balance lists</see> for a given period asynchronously.
        ///</summary>
        /// <param name="staffIds">IDs of the staffs <see cref="TimeBalanceListDto">staff time balance lists</see> of are to be calculated.</param>
        /// <param name="calculationMonths"><see cref="CalculationMonthRangeDto"/> specifies the period.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<TimeBalanceListDto>> GenerateTimeBalanceListsAsync(
            IEnumerable<long> staffIds,
            CalculationMonthRangeDto calculationMonths,
            CancellationToken cancellationToken = default);
    }
}
