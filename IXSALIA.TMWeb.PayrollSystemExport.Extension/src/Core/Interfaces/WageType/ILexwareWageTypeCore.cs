using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType
{
    /// <summary>
    ///     The core interface for Lexware wage types.
    /// </summary>
    public interface ILexwareWageTypeCore
    {
        /// <summary>
        ///     Gets the lexware wage types.
        /// </summary>
        /// <param name="kind">If filled, only the lexware wage types of this kind will be returned; else, all lexware wage types will be returned.</param>
        /// <returns>An enumeration of all lexware wage types of the requested kind; or, if no kind is set, an enumeration of all lexware wage types.</returns>
        IEnumerable<LexwareWageTypeDto> GetLexwareWageTypes(WageTypeKind? kind = null);

        /// <summary>
        ///     Gets the lexware wage type.
        /// </summary>
        /// <param name="lexwareWageTypeId">The id of the lexware wage type.</param>
        /// <returns>The lexware wage type.</returns>
        DetailedLexwareWageTypeDto GetLexwareWageType(long lexwareWageTypeId);

        /// <summary>
        ///     Creates a new wage type for Lexware.
        /// </summary>
        /// <param name="wageTypeToCreate">The wage type to create.</param>
        /// <returns>The created Lexware wage type.</returns>
        LexwareWageTypeDto CreateLexwareWageType(CreateLexwareWageTypeDto wageTypeToCreate);

        /// <summary>
        /// Edits the lexware wage type.
        /// </summary>
        /// <param name="wageTypeToEdit">The lexware wage type to edit.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The edited lexware wage type.</returns>
        System.Threading.Tasks.Task<DetailedLexwareWageTypeDto> EditLexwareWageTypeAsync(EditLexwareWageTypeDto wageTypeToEdit, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///     Deletes the wage type.
        /// </summary>
        /// <param name="lexwareWageTypeId">The id of the lexware wage type that should be deleted.</param>
        /// <returns>The deleted lexware wage type.</returns>
        LexwareWageTypeDto DeleteLexwareWageType(long lexwareWageTypeId);
    }
}
