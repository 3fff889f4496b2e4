using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Linq.Expressions;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType
{
    /// <summary>
    ///     The database accessor interface for wage types.
    /// </summary>
    public interface IWageTypeDataAccessor
    {
        /// <summary>
        ///     Determines if the absence cause is used in any calculation template of any wage type.
        /// </summary>
        /// <param name="absenceCauseId">The absence cause to check.</param>
        /// <returns><c>true</c> if the absence cause is used inside a calculation template which is configured for a wage type; else, <c>false</c>.</returns>
        bool IsAbsenceCauseUsedInAnyCalculationTemplateOfWageType(long absenceCauseId);

        /// <summary>
        /// Determines if the premium definition is used in any calculation template of any wage type.
        /// </summary>
        /// <param name="premiumDefinitionId">The premium definition to check.</param>
        /// <returns><c>true</c> if the premium definition is used inside a calculation template which is configured for a wage type; else, <c>false</c>.</returns>
        bool IsPremiumDefinitionUsedInAnyCalculationTemplateOfWageType(long premiumDefinitionId);
    }
}
