using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType
{
    /// <summary>
    ///     The core interface for LODAS wage types.
    /// </summary>
    public interface ILodasWageTypeCore
    {
        /// <summary>
        ///     Gets the LODAS wage types.
        /// </summary>
        /// <param name="kind">If filled, only the LODAS wage types of this kind will be returned; else, all LODAS wage types will be returned.</param>
        /// <returns>An enumeration of all LODAS wage types of the requested kind; or, if no kind is set, an enumeration of all LODAS wage types.</returns>
        IEnumerable<LodasWageTypeDto> GetLodasWageTypes(WageTypeKind? kind = null);

        /// <summary>
        ///     Gets the LODAS wage type.
        /// </summary>
        /// <param name="lodasWageTypeId">The id of the LODAS wage type.</param>
        /// <returns>The LODAS wage type.</returns>
        DetailedLodasWageTypeDto GetLodasWageType(long lodasWageTypeId);

        /// <summary>
        ///     Creates a new wage type for LODAS.
        /// </summary>
        /// <param name="wageTypeToCreate">The wage type to create.</param>
        /// <returns>The created LODAS wage type.</returns>
         LodasWageTypeDto CreateLodasWageType(CreateLodasWageTypeDto wageTypeToCreate);

        /// <summary>
        /// Edits the LODAS wage type.
        /// </summary>
        /// <param name="wageTypeToEdit">The LODAS wage type to edit.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The edited LODAS wage type.</returns>
        System.Threading.Tasks.Task<DetailedLodasWageTypeDto> EditLodasWageTypeAsync(EditLodasWageTypeDto wageTypeToEdit, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///     Deletes the wage type.
        /// </summary>
        /// <param name="lodasWageTypeId">The id of the LODAS wage type that should be deleted.</param>
        /// <returns>The deleted LODAS wage type.</returns>
        LodasWageTypeDto DeleteLodasWageType(long lodasWageTypeId);
    }
}
