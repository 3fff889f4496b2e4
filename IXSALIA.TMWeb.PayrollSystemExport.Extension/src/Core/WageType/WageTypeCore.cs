using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType;
using IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.WageType;

/// <summary>
/// Implements wage type core logic.
/// </summary>
public class WageTypeCore : IWageTypeCore, IWageTypeCoreBase
{
    private readonly IWageTypeDataAccessor wageTypeDataAccessor;

    /// <summary>
    /// Initializes a new instance of the <see cref="WageTypeCore"/> class.
    /// </summary>
    /// <param name="wageTypeDataAccessor">The wage type data accessor.</param>
    public WageTypeCore(IWageTypeDataAccessor wageTypeDataAccessor)
    {
        this.wageTypeDataAccessor = wageTypeDataAccessor;
    }

    /// <inheritdoc />
    public bool IsAbsenceCauseUsedInAnyCalculationTemplateOfWageType(long absenceCauseId)
    {
        // Answers whether an absence cause is referenced by a wage type calculation template, so
        // callers can check this before changing or removing the cause.
        return this.wageTypeDataAccessor.IsAbsenceCauseUsedInAnyCalculationTemplateOfWageType(absenceCauseId);
    }

    /// <inheritdoc />
    public bool IsPremiumDefinitionUsedInAnyCalculationTemplateOfWageType(long premiumDefinitionId)
    {
        // Same check for premium definitions, delegated unchanged to the data accessor.
        return this.wageTypeDataAccessor.IsPremiumDefinitionUsedInAnyCalculationTemplateOfWageType(premiumDefinitionId);
    }
}
