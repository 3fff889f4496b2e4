/*
 * Reduces a stored calculation component entity to exactly one part, records which one in
 * ComponentType, and keeps its connector. Only the property for the chosen part is set; the other
 * three part properties stay null.
 */
using System;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.AbsenceCause;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation
{
    /// <summary>
    /// One stored calculation component; <see cref="ComponentType"/> tells which part is set.
    /// </summary>
    public class WageTypeCalculationComponentForCalculationDto
    {
        /// <summary>
        /// Leaves ComponentType at its default value and every part property null.
        /// </summary>
        public WageTypeCalculationComponentForCalculationDto()
        {
        }

        /// <summary>
        /// The part is taken in the order time span result, day result, absence cause, premium definition.
        /// </summary>
        public WageTypeCalculationComponentForCalculationDto(CalculationComponentEntity componentEntity)
        {
            CheckUtils.EnsureNotNull(componentEntity);

            // The connector is copied before a part is chosen, so it is kept for every component
            // type, including when it is null.
            Connector = componentEntity.ConnectorType;

            // The checks run in a fixed priority. A component with both a time span result type
            // and an absence cause id becomes TimeSpanCalculationResult, and its absence cause is
            // dropped.
            if (componentEntity.TimeSpanCalculationResult?.CalculationResultType != null)
            {
                ComponentType = ComponentType.TimeSpanCalculationResult;
                // Only the enum value of the result type is kept; nothing else from the stored
                // result is copied.
                TimeSpanCalculationResultComponent = new CreateTimeSpanCalculationResultWageTypeComponentDto { CalculationResultType = componentEntity.TimeSpanCalculationResult.CalculationResultType.Value };
            }
            else if (componentEntity.DayCalculationResult?.CalculationResultType != null)
            {
                ComponentType = ComponentType.DayCalculationResult;
                DayCalculationResultComponent = new CreateDayCalculationResultWageTypeComponentDto { CalculationResultType = componentEntity.DayCalculationResult.CalculationResultType.Value };
            }
            else if (componentEntity.AbsenceCauseId.HasValue)
            {
                ComponentType = ComponentType.AbsenceCause;
                AbsenceCauseComponent = new CreateAbsenceCauseWageTypeComponentDto { AbsenceCauseId = componentEntity.AbsenceCauseId.Value };
            }
            else if (componentEntity.PremiumDefinitionId.HasValue && componentEntity.PremiumDefinitionEvaluationType.HasValue)
            {
                // A premium part needs both the id and the evaluation type; an id without an
                // evaluation type falls through to the exception below.
                ComponentType = ComponentType.PremiumDefinition;
                PremiumDefinitionComponent = new PremiumDefinitionComponentForCalculationDto
                {
                    PremiumDefinitionId = componentEntity.PremiumDefinitionId.Value,
                    PremiumDefinitionEvaluationType = componentEntity.PremiumDefinitionEvaluationType.Value
                };
            }
            else
            {
                // A component with none of the four parts set cannot be represented, so
                // construction fails with the component id in the message.
                throw new NotSupportedException($"calculation component {componentEntity.Id} has no part set");
            }
        }

        /// <summary>
        /// Tells the reader which of the four part properties holds the data.
        /// </summary>
        public ComponentType ComponentType { get; set; }
        public ConnectorType? Connector { get; set; }
        public CreateTimeSpanCalculationResultWageTypeComponentDto TimeSpanCalculationResultComponent { get; set; }
        public CreateDayCalculationResultWageTypeComponentDto DayCalculationResultComponent { get; set; }
        public CreateAbsenceCauseWageTypeComponentDto AbsenceCauseComponent { get; set; }
        public PremiumDefinitionComponentForCalculationDto PremiumDefinitionComponent { get; set; }
    }
}
