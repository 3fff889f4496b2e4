using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType
{
    /// <summary>
    ///     The core interface for managing the available components of a wage type calculation.
    /// </summary>
    public interface IWageTypeComponentDefinitionCore
    {
        /// <summary>
        ///     Gets the possible wage type components.
        /// </summary>
        /// <param name="wageTypeKind">Optional: if filled, the components are filtered by the wage type kind of the given wage type.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A <see cref="PossibleWageTypeComponentsDto" />.</returns>
         Task<PossibleWageTypeComponentsDto> GetPossibleWageTypeComponentsAsync(WageTypeKind? wageTypeKind = null, System.Threading.CancellationToken cancellationToken = default);
    }
}
