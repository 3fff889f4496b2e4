using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType
{
    /// <summary>
    ///     The core interface for validation of the calculation of wage types.
    /// </summary>
    public interface IValidateWageTypeCalculationCore
    {
        /// <summary>
        ///     Validates the calculation of the wage type.
        /// </summary>
        /// <param name="createCalculationDto">The data containing the calculation to validate.</param>
        /// <param name="wageTypeKind">The kind of the validated wage type.</param>
        /// <param name="isAssignedToAnyExportDefinition">If set to <c>true</c> the validated wage type is assigned to at least one export definition process.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="Model.Calculation.Specific.Exceptions.InvalidCalculationResultTypeForWageTypeKindExceptionDto">If the wage type's calculation contains a tree where all conclusive calculations don't match the expected result type for the associated wage type.</exception>
        /// <exception cref="ElementNotFoundExceptionDto">If a referenced object inside the requested calculation is unknown.</exception>
        /// <exception cref="Model.WageType.Calculation.Specific.Exceptions.DayCalculationResultsAreNotAllowedToBeMixedWithTimeSpanCalculationResultsExceptionDto">If the calculation contains calculations which result in days as well as calculations which result in time spans.</exception>
        /// <exception cref="Model.WageType.Calculation.Specific.Exceptions.CalculationMustHaveHourBookingResultWageTypeAssignedExceptionDto">If the calculation requires a waget ype of the hour booking kind in order to be valid.</exception>
        /// <exception cref="Model.WageType.Calculation.Specific.Exceptions.WageTypeCalculationMustBeCompletelyCalculatedOnOrNotAllowedToUseSurchargeExceptionsExceptionDto">If the calculation contains to less components so that not all kind of surcharge exceptions are uses, or at least one kind is configured to not be used.</exception>
        /// <exception cref="Model.WageType.Calculation.Specific.Exceptions.WageTypeCalculationMustContainAnExceptionForEveryKindOfSurchargeExceptionExceptionDto">If the calculation contains at least one exception of a configured kind that is not used in the calculation.</exception>
        Task ValidateCalculationAsync(CreateCalculationDto createCalculationDto, WageTypeKind wageTypeKind, bool isAssignedToAnyExportDefinition, CancellationToken cancellationToken = default);
    }
}
