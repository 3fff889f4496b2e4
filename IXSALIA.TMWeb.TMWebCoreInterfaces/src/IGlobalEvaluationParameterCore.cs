namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an interface for all global evaluation parameter settings related functions.
    ///</summary>
    public interface IGlobalEvaluationParameterCore
    {
        /// <summary>
        /// Retrieves all global evaluation parameters for the working days between <see cref="Itenso.TimePeriod.Date.StartOfWeek"/> and 
        /// <see cref="Itenso.TimePeriod.Date.EndOfWeek"/> asynchronously.
        /// </summary>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<GlobalEvaluationParametersWrapper> GetGlobalEvaluationParametersAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all global evaluation parameters for the specified working days frame asynchronously.
        /// </summary>
        /// <param name="workingDays">Wokring days frame to retrieve global evaluation parameters for.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<GlobalEvaluationParametersWrapper> GetGlobalEvaluationParametersAsync(
            IDateFrame workingDays,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all global evaluation parameters for a single day specified by  <see cref="Itenso.TimePeriod.Date"/> 
        /// asynchronously. Please note that if more than one rule is fulfilled, some values will be added, i. e. the final  
        /// value will be the sum of both. If no rules are fulfilled at all, the value of  
        /// <see cref="GlobalEvaluationParametersDto.RegularWorkTimeOfDay"/> and  
        /// <see cref="GlobalEvaluationParametersDto.SurchargeConfigurationForNightHours"/> will be 0 or null, but 
        /// <see cref="GlobalEvaluationParametersDto.TimeBookingRoundingIntervalDuration"/> and 
        /// <see cref="GlobalEvaluationParametersDto.TimeBookingRoundingUpThreshold"/> will be those which are 
        /// currently defined as default for the time booking.
        /// </summary>
        /// <param name="date"><see cref="Itenso.TimePeriod.Date"/> to retrieve global evaluation parameters for.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<GlobalEvaluationParametersDto> GetGlobalEvaluationParametersAsync(
            Itenso.TimePeriod.Date date,
            CancellationToken cancellationToken = default);
    }
}
