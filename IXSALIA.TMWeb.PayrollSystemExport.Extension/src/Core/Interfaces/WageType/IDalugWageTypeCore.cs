using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType
{
    /// <summary>
    /// Core for handling of wage types in the export context of the dalug payroll system.
    /// </summary>
    public interface IDalugWageTypeCore
    {
        /// <summary>
        /// Gets all available <see cref="DalugWageTypeDto"/>s regarding <paramref name="kind"/>.
        /// </summary>
        /// <param name="kind">Marks a certain <see cref="DalugWageTypeDto.Kind"/> as desired result type if set.</param>
        /// <returns>All available <see cref="DalugWageTypeDto"/>s of given <paramref name="kind"/>.</returns>
        IEnumerable<DalugWageTypeDto> GetDalugWageTypes(WageTypeKind? kind = null);

        /// <summary>
        /// Gets the wage type of given <paramref name="dalugWageTypeId"/> in detail.
        /// </summary>
        /// <param name="dalugWageTypeId">The id of the dalug wage type to get.</param>
        /// <returns>The fetched <see cref="DetailedDalugWageTypeDto"/>.</returns>
        DetailedDalugWageTypeDto GetDalugWageType(long dalugWageTypeId);

        /// <summary>
        /// Creates a wage type.
        /// </summary>
        /// <param name="wageTypeToCreate">The wage type to create.</param>
        /// <returns>The created <see cref="DalugWageTypeDto"/>.</returns>
        DalugWageTypeDto CreateDalugWageType(CreateDalugWageTypeDto wageTypeToCreate);

        /// <summary>
        /// Edits a wage type in the export context of the dalug payroll system.
        /// </summary>
        /// <param name="wageTypeToEdit">The wage type to edit.</param>
        /// <param name="cancellationToken">Is checked at the beginning of this method.</param>
        /// <returns>The edited <see cref="DetailedDalugWageTypeDto"/>.</returns>
        /// <exception cref="OperationCanceledException">Is thrown if operation is cancelled.</exception>
        Task<DetailedDalugWageTypeDto> EditDalugWageTypeAsync(EditDalugWageTypeDto wageTypeToEdit, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes a wage type in the export context of the dalug payroll system.
        /// </summary>
        /// <param name="dalugWageTypeId">The wage type to delete.</param>
        /// <returns>The wage type which was deleted.</returns>
        DalugWageTypeDto DeleteDalugWageType(long dalugWageTypeId);
    }
}
