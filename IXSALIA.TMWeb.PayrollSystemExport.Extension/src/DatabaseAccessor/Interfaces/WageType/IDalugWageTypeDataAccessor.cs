using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType
{
    /// <summary>
    ///     The database accessor interface for DALUG wage types.
    /// </summary>
    public interface IDalugWageTypeDataAccessor
    {
        /// <summary>
        ///     Gets the DALUG wage types.
        /// </summary>
        /// <param name="kind">If filled, only the DALUG wage types of this kind will be returned; else, all DALUG wage types will be returned.</param>
        /// <returns>An enumeration of all DALUG wage types of the requested kind; or, if no kind is set, an enumeration of all DALUG wage types.</returns>
        IEnumerable<DalugWageTypeDto> GetDalugWageTypes(WageTypeKind? kind = null);

        /// <summary>
        ///     Gets the DALUG wage type.
        /// </summary>
        /// <param name="dalugWageTypeId">The id of the DALUG wage type.</param>
        /// <returns>The DALUG wage type.</returns>
        DetailedDalugWageTypeDto GetDalugWageType(long dalugWageTypeId);

        /// <summary>
        ///     Creates a new wage type for DALUG.
        /// </summary>
        /// <param name="wageTypeToCreate">The wage type to create.</param>
        /// <returns>The created DALUG wage type.</returns>
        DalugWageTypeDto CreateDalugWageType(CreateDalugWageTypeDto wageTypeToCreate);

        /// <summary>
        /// Edits the DALUG wage type.
        /// </summary>
        /// <param name="wageTypeToEdit">The DALUG wage type to edit.</param>
        /// <returns>The edited DALUG wage type.</returns>
        DetailedDalugWageTypeDto EditDalugWageType(EditDalugWageTypeDto wageTypeToEdit);

        /// <summary>
        ///     Deletes the wage type.
        /// </summary>
        /// <param name="dalugWageTypeId">The id of the DALUG wage type that should be deleted.</param>
        /// <returns>The deleted DALUG wage type.</returns>
        DalugWageTypeDto DeleteDalugWageType(long dalugWageTypeId);
    }
}
