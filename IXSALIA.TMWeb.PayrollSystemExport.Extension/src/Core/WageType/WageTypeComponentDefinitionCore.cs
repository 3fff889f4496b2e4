/*
 * Builds the catalogue of components that can be offered for a wage type: time-span calculation
 * results, day calculation results, absence causes and premium definitions.
 * GetPossibleWageTypeComponentsAsync first asks the license cache whether the premium distribution
 * module is activated. It then fills the two enum-based lists synchronously and awaits the absence
 * cause and premium definition lookups one after the other. The license flag affects only the
 * time-span list, and the optional wage type kind filters only the absence causes. Each list is
 * materialized with ToList, so callers receive fixed snapshots rather than deferred queries.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.AbsenceCause;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.WageType;

/// <summary>
/// The wage type component definition core.
/// </summary>
public class WageTypeComponentDefinitionCore : IWageTypeComponentDefinitionCore
{
    private readonly IAbsenceCauseCore absenceCauseCore;
    private readonly IPremiumDefinitionCore premiumDefinitionCore;
    /// <summary>
    /// Consulted once per GetPossibleWageTypeComponentsAsync call; its answer decides whether the
    /// overall premium result types appear among the time-span components.
    /// </summary>
    private readonly ILoadedDistributionModuleLicenseCache loadedDistributionModuleLicenseCache;

    /// <summary>
    /// Initializes a new instance of the <see cref="WageTypeComponentDefinitionCore"/> class.
    /// </summary>
    /// <param name="absenceCauseCore">The absence cause Core</param>
    /// <param name="premiumDefinitionCore">The premium definition core.</param>
    /// <param name="loadedDistributionModuleLicenseCache">The loaded distribution module license cache.</param>
    public WageTypeComponentDefinitionCore(IAbsenceCauseCore absenceCauseCore, IPremiumDefinitionCore premiumDefinitionCore, ILoadedDistributionModuleLicenseCache loadedDistributionModuleLicenseCache)
    {
        this.absenceCauseCore = absenceCauseCore;
        this.premiumDefinitionCore = premiumDefinitionCore;
        this.loadedDistributionModuleLicenseCache = loadedDistributionModuleLicenseCache;
    }

    /// <inheritdoc/>
    public async Task<PossibleWageTypeComponentsDto> GetPossibleWageTypeComponentsAsync(WageTypeKind? wageTypeKind = null, CancellationToken cancellationToken = default)
    {
        // The license check has to finish before the result object is built, because the time-span
        // list is filtered by it.
        var isPremiumDistributionModuleValid = await this.loadedDistributionModuleLicenseCache.IsActivatedAsync(DistributionModuleLicenseType.TMWebPremium, cancellationToken);

        var result = new PossibleWageTypeComponentsDto
        {
            TimeSpanCalculationResults = GetTimeSpanCalculationResultWageTypeComponents(isPremiumDistributionModuleValid),
            DayCalculationResults = GetDayCalculationResultWageTypeComponents(),
        };

        // The wage type kind is passed through unchanged; only WorkShiftWageType changes which
        // absence causes come back.
        var absenceCauses = await GetGetAbsenceCauseWageTypeComponentsAsync(wageTypeKind, cancellationToken);
        result.AbsenceCauses = absenceCauses;

        // The premium definitions are listed whatever the license state; only the time-span result
        // types depend on it.
        var premiumDefinitions = await this.GetPremiumDefinitionWageTypeComponentsAsync(cancellationToken);
        result.PremiumDefinitions = premiumDefinitions;

        return result;
    }

    /// <summary>
    /// Produces one component per TimeSpanCalculationResultType value. Without an activated premium
    /// module the list has two fewer entries, because OverallPremium and OverallPremiumBase are
    /// dropped.
    /// </summary>
    private IEnumerable<GetTimeSpanCalculationResultWageTypeComponentDto> GetTimeSpanCalculationResultWageTypeComponents(bool isPremiumDistributionModuleValid)
    {
        var timeSpanCalculationResultTypes = EnumUtils.GetValues<TimeSpanCalculationResultType>();

        if (!isPremiumDistributionModuleValid)
        {
            // Except compares the enum values by default equality, so exactly these two members
            // are taken out and every other value keeps its place.
            timeSpanCalculationResultTypes = timeSpanCalculationResultTypes.Except([TimeSpanCalculationResultType.OverallPremium, TimeSpanCalculationResultType.OverallPremiumBase]).ToList();
        }

        return timeSpanCalculationResultTypes.Select
        (
            calculationResultType => new GetTimeSpanCalculationResultWageTypeComponentDto
            {
                CalculationResultType = calculationResultType
            }
        ).ToList();
    }

    private IEnumerable<GetDayCalculationResultWageTypeComponentDto> GetDayCalculationResultWageTypeComponents()
    {
        // Every DayCalculationResultType value becomes a component, with no license check or
        // filtering.
        return EnumUtils.GetValues<DayCalculationResultType>().Select
        (
            calculationResultType => new GetDayCalculationResultWageTypeComponentDto
            {
                CalculationResultType = calculationResultType
            }
        ).ToList();
    }

    private async Task<IEnumerable<GetAbsenceCauseWageTypeComponentDto>> GetGetAbsenceCauseWageTypeComponentsAsync(WageTypeKind? wageTypeKind = null, CancellationToken cancellationToken = default)
    {
        var absenceCauses = await this.absenceCauseCore.GetAbsenceCausesAsync(true, cancellationToken);

        // Filtering applies only to work shift wage types; for any other kind, and for null, every
        // cause returned by the absence cause core is offered.
        if (wageTypeKind == WageTypeKind.WorkShiftWageType)
        {
            // Causes marked as only informational are left out here. The Where is deferred, and
            // the ToList below runs it.
            absenceCauses = absenceCauses.Where(absenceCause => !absenceCause.IsOnlyInformational);
        }

        // Only the id, name and abbreviation are carried over into each component.
        return absenceCauses.Select
        (
            absenceCause => new GetAbsenceCauseWageTypeComponentDto
            {
                AbsenceCauseId = absenceCause.Id,
                Name = absenceCause.Name,
                Abbreviation = absenceCause.Abbreviation
            }
        ).ToList();
    }

    private async Task<IEnumerable<GetPossiblePremiumDefinitionWageTypeComponentDto>> GetPremiumDefinitionWageTypeComponentsAsync(CancellationToken cancellationToken = default)
    {
        var premiumDefinitions = await this.premiumDefinitionCore.GetPremiumDefinitionsAsync(true, cancellationToken);

        // Every premium definition gets the full set of PremiumDefinitionComponentEvaluationType
        // values, so any evaluation type can be chosen for any definition; for example, three
        // definitions each carry the same complete list.
        return premiumDefinitions.Select
        (
            premiumDefinition => new GetPossiblePremiumDefinitionWageTypeComponentDto
            {
                PremiumDefinitionId = premiumDefinition.Id,
                Name = premiumDefinition.Name,
                ShortName = premiumDefinition.ShortName,
                EvaluationTypes = EnumUtils.GetValues<PremiumDefinitionComponentEvaluationType>()
            }
        ).ToList();
    }
}
