/*
 * Checks a wage-type calculation template, which is an ordered list of components with connectors,
 * against structural rules and against the components currently allowed. ValidateCalculationAsync
 * rejects a null list and rejects an empty list when the wage type is used by an export
 * definition; otherwise it accepts an empty list without further work. For a non-empty list it
 * fetches the allowed components once and hands each component, with its position, to
 * ValidateCalculationComponent. That method checks the connector, requires exactly one of four
 * component kinds and dispatches to the matching kind-specific check. Rule violations throw
 * WageTypeCalculationTemplateNotValidException.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.AbsenceCause;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.WageType;

public class ValidateWageTypeCalculationCore : IValidateWageTypeCalculationCore
{
    /// <summary>
    /// This is the source of the allowed time span results, day results, absence causes and premium
    /// definitions, and it is queried at most once per validation call.
    /// </summary>
    private readonly IWageTypeComponentDefinitionCore wageTypeComponentDefinitionCore;

    public ValidateWageTypeCalculationCore(IWageTypeComponentDefinitionCore wageTypeComponentDefinitionCore)
    {
        this.wageTypeComponentDefinitionCore = wageTypeComponentDefinitionCore;
    }

    public async Task ValidateCalculationAsync(CreateCalculationDto createCalculationDto, WageTypeKind wageTypeKind, bool isAssignedToAnyExportDefinition, CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(createCalculationDto);

        if (createCalculationDto.Components == null)
        {
            throw new WageTypeCalculationTemplateNotValidException("calculation components property is null");
        }

        // An empty template is rejected only for assigned wage types; an unassigned wage type may
        // have no components at all.
        if (isAssignedToAnyExportDefinition && createCalculationDto.Components.Empty())
        {
            throw new WageTypeCalculationTemplateNotValidException("the calculation template must not be empty if the wage type is assigned to an export definition");
        }

        // The list is materialised once so the count and indexed access below don't re-enumerate
        // the source.
        var componentsAsList = createCalculationDto.Components.ToList();

        if (componentsAsList.Count == 0)
        {
            // Returning here skips the asynchronous lookup of allowed components when there is
            // nothing to check.
            return;
        }

        // The allowed components are fetched once and shared by all components, so every component
        // in this call is checked against the same result.
        var possibleWageTypeComponentsForCalculation = await wageTypeComponentDefinitionCore.GetPossibleWageTypeComponentsAsync(cancellationToken: cancellationToken);

        for (var i = 0; i < componentsAsList.Count; i++)
        {
            // Only index 0 counts as first, and this decides whether a connector is forbidden or
            // required; for [A, B, C], A must have no connector while B and C must each have one.
            var isComponentFirst = i == 0;
            var component = componentsAsList[i];

            ValidateCalculationComponent(component, isComponentFirst, wageTypeKind, possibleWageTypeComponentsForCalculation);
        }
    }

    /// <summary>
    /// Runs the connector and single-kind checks before any kind-specific check, so a component
    /// with zero or several kinds set fails before dispatch. Because exactly one kind is set by
    /// then, at most one of the branches below runs, and the order of the null tests does not
    /// change which one.
    /// </summary>
    private void ValidateCalculationComponent(CreateCalculationComponentDto component, bool isComponentFirst, WageTypeKind wageTypeKind, PossibleWageTypeComponentsDto possibleWageTypeComponents)
    {
        CheckUtils.EnsureNotNull(component, possibleWageTypeComponents);

        ValidateConnector(component, isComponentFirst);
        ValidateAmountOfSetWageTypeComponents(component);

        if (component.TimeSpanCalculationResultComponent != null)
        {
            ValidateTimeSpanCalculationResultComponent(component.TimeSpanCalculationResultComponent, wageTypeKind, possibleWageTypeComponents);

            return;
        }

        if (component.DayCalculationResultComponent != null)
        {
            ValidateDayCalculationResultComponent(component.DayCalculationResultComponent, wageTypeKind, possibleWageTypeComponents);

            return;
        }

        if (component.AbsenceCauseComponent != null)
        {
            ValidateAbsenceCauseCalculationResultComponent(component.AbsenceCauseComponent, possibleWageTypeComponents);

            return;
        }

        // No return is needed after the last branch, because the amount check above guarantees
        // that exactly one of the four kinds is non-null.
        if (component.PremiumDefinitionComponent != null)
        {
            ValidatePremoiumDefinitionCalculationResultComponent(component.PremiumDefinitionComponent, possibleWageTypeComponents);
        }
    }

    /// <summary>
    /// Index 0 must leave Connector null, and every later component must set it to a defined enum
    /// member; an integer cast to the enum that matches no member is rejected by IsDefined.
    /// </summary>
    private void ValidateConnector(CreateCalculationComponentDto component, bool isComponentFirst)
    {
        CheckUtils.EnsureNotNull(component);

        if (isComponentFirst)
        {
            if (component.Connector.HasValue)
            {
                throw new WageTypeCalculationTemplateNotValidException("the first calculation component must not have a set connector");
            }
        }
        else
        {
            if (!component.Connector.HasValue)
            {
                throw new WageTypeCalculationTemplateNotValidException("the first calculation component must have a set connector");
            }

            var connectorType = component.Connector.Value;

            if (!EnumUtils.IsDefined(connectorType))
            {
                throw new WageTypeCalculationTemplateNotValidException($"the connector type is not defined: {(int)connectorType}");
            }
        }
    }

    /// <summary>
    /// Counts the non-null component kinds; a count of 0 means an empty component and 2 or more
    /// means an ambiguous one, and both throw.
    /// </summary>
    private void ValidateAmountOfSetWageTypeComponents(CreateCalculationComponentDto component)
    {
        CheckUtils.EnsureNotNull(component);
        var amountOfSetComponents = 0;

        if (component.TimeSpanCalculationResultComponent != null)
        {
            amountOfSetComponents++;
        }

        if (component.DayCalculationResultComponent != null)
        {
            amountOfSetComponents++;
        }

        if (component.AbsenceCauseComponent != null)
        {
            amountOfSetComponents++;
        }

        if (component.PremiumDefinitionComponent != null)
        {
            amountOfSetComponents++;
        }

        if (amountOfSetComponents != 1)
        {
            throw new WageTypeCalculationTemplateNotValidException("not exactly one wage type component of a calculation component is set");
        }
    }

    /// <summary>
    /// Only the time span and day checks use this; absence cause and premium definition components
    /// are accepted for any wage type kind.
    /// </summary>
    private void EnsureWageTypeKindForSetWageTypeComponent(WageTypeKind expectedWageTypeKind, WageTypeKind actualWageTypeKind)
    {
        if (expectedWageTypeKind != actualWageTypeKind)
        {
            throw new WageTypeCalculationTemplateNotValidException($"feature for wage type kind {actualWageTypeKind.GetNameOfValue()} was used, but the kind of the wage type must be {expectedWageTypeKind.GetNameOfValue()} to use it");
        }
    }

    private void ValidateTimeSpanCalculationResultComponent(CreateTimeSpanCalculationResultWageTypeComponentDto timeSpanCalculationResultComponent, WageTypeKind wageTypeKind, PossibleWageTypeComponentsDto possibleWageTypeComponents)
    {
        CheckUtils.EnsureNotNull(timeSpanCalculationResultComponent, possibleWageTypeComponents);

        // The kind check comes first, so a time span component on a Day wage type fails even when
        // its result type is valid and allowed.
        EnsureWageTypeKindForSetWageTypeComponent(WageTypeKind.TimeSpan, wageTypeKind);

        // Undefined enum values are caught here with their integer value in the message, before
        // the allowed-list lookup.
        if (!EnumUtils.IsDefined(timeSpanCalculationResultComponent.CalculationResultType))
        {
            throw new WageTypeCalculationTemplateNotValidException($"the time span calculation type is not defined: {(int)timeSpanCalculationResultComponent.CalculationResultType}");
        }

        // A defined result type can still be rejected if the current list of allowed time span
        // results does not contain it.
        var possibleTimeSpanCalculationResultWageTypeComponent =
            possibleWageTypeComponents.TimeSpanCalculationResults.Any(allowed => allowed.CalculationResultType == timeSpanCalculationResultComponent.CalculationResultType);

        if (!possibleTimeSpanCalculationResultWageTypeComponent)
        {
            throw new WageTypeCalculationTemplateNotValidException($"provided time span calculation result {timeSpanCalculationResultComponent.CalculationResultType.GetNameOfValue()} is not allowed");
        }
    }

    private void ValidateDayCalculationResultComponent(CreateDayCalculationResultWageTypeComponentDto dayCalculationResultComponent, WageTypeKind wageTypeKind, PossibleWageTypeComponentsDto possibleWageTypeComponents)
    {
        CheckUtils.EnsureNotNull(dayCalculationResultComponent, possibleWageTypeComponents);

        // Mirrors the time span check with WageTypeKind.Day, so a day component on a TimeSpan wage
        // type throws here.
        EnsureWageTypeKindForSetWageTypeComponent(WageTypeKind.Day, wageTypeKind);

        if (!EnumUtils.IsDefined(dayCalculationResultComponent.CalculationResultType))
        {
            throw new WageTypeCalculationTemplateNotValidException($"the day calculation type is not defined: {(int)dayCalculationResultComponent.CalculationResultType}");
        }

        var possibleDayCalculationResultWageTypeComponent =
            possibleWageTypeComponents.DayCalculationResults.Any(allowed => allowed.CalculationResultType == dayCalculationResultComponent.CalculationResultType);

        if (!possibleDayCalculationResultWageTypeComponent)
        {
            throw new WageTypeCalculationTemplateNotValidException($"provided time span calculation result {dayCalculationResultComponent.CalculationResultType.GetNameOfValue()} is not allowed");
        }
    }

    private void ValidateAbsenceCauseCalculationResultComponent(CreateAbsenceCauseWageTypeComponentDto absenceCauseComponent, PossibleWageTypeComponentsDto possibleWageTypeComponents)
    {
        CheckUtils.EnsureNotNull(absenceCauseComponent, possibleWageTypeComponents);

        // The match is on AbsenceCauseId only, and no wage type kind restriction applies to
        // absence causes.
        var possibleAbsenceCauseWageTypeComponent =
            possibleWageTypeComponents.AbsenceCauses.Any(allowed => allowed.AbsenceCauseId == absenceCauseComponent.AbsenceCauseId);

        if (!possibleAbsenceCauseWageTypeComponent)
        {
            throw new WageTypeCalculationTemplateNotValidException($"provided absence cause id {absenceCauseComponent.AbsenceCauseId} is not allowed");
        }
    }

    private void ValidatePremoiumDefinitionCalculationResultComponent(CreatePremiumDefinitionWageTypeComponentDto premiumDefinitionComponent, PossibleWageTypeComponentsDto possibleWageTypeComponents)
    {
        CheckUtils.EnsureNotNull(premiumDefinitionComponent, possibleWageTypeComponents);

        // FirstOrDefault is used rather than Any because the matched entry's EvaluationTypes are
        // needed for the second check.
        var possiblePremiumDefinitionWageTypeComponentId = possibleWageTypeComponents.PremiumDefinitions.FirstOrDefault(allowed => allowed.PremiumDefinitionId == premiumDefinitionComponent.PremiumDefinitionId);

        if (possiblePremiumDefinitionWageTypeComponentId == null)
        {
            throw new WageTypeCalculationTemplateNotValidException($"provided premium definition id {premiumDefinitionComponent.PremiumDefinitionId} is not allowed");
        }

        // Both the id and the evaluation type must match; for example, an allowed id 7 with
        // evaluation types [A, B] accepts A or B but rejects C.
        if (!possiblePremiumDefinitionWageTypeComponentId.EvaluationTypes.Contains(premiumDefinitionComponent.EvaluationType))
        {
            throw new WageTypeCalculationTemplateNotValidException($"evaluation type {premiumDefinitionComponent.EvaluationType} for premium definition id {premiumDefinitionComponent.PremiumDefinitionId} is not allowed");
        }
    }
}
