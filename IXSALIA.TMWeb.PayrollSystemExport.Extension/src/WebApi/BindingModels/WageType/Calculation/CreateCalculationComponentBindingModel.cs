/*
 * Receives one component of a wage type calculation as a flat set of fields and turns it into a
 * CreateCalculationComponentDto that holds one typed sub-component. ComponentType decides which of
 * the other fields are read, and the rest are ignored, so a client may leave them at defaults.
 * Enums are converted by cast, which keeps the number and not the name.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.AbsenceCause;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation
{
    /// <summary>
    /// One component of a calculation; <see cref="ComponentType"/> tells which of the values is used. The WebApi
    /// enums carry the values of the model enums.
    /// </summary>
    [DataContract]
    public class CreateCalculationComponentBindingModel
    {
        /// <summary>
        /// Nullable. Null casts to a null ConnectorType, so the component then carries no
        /// connector.
        /// </summary>
        [DataMember(Name = nameof(Connector))]
        public ConnectorTypeWebApi? Connector { get; set; }

        /// <summary>
        /// Chooses the branch in ToCreateCalculationComponentDto. A value outside the four handled
        /// cases makes the conversion throw.
        /// </summary>
        [DataMember(Name = nameof(ComponentType))]
        public ComponentTypeWebApi ComponentType { get; set; }

        /// <summary>
        /// Read only when ComponentType is TimeSpanCalculationResult.
        /// </summary>
        [DataMember(Name = nameof(TimeSpanCalculationResultType))]
        public TimeSpanCalculationResultTypeWebApi TimeSpanCalculationResultType { get; set; }

        /// <summary>
        /// Read only when ComponentType is DayCalculationResult.
        /// </summary>
        [DataMember(Name = nameof(DayCalculationResultType))]
        public DayCalculationResultTypeWebApi DayCalculationResultType { get; set; }

        /// <summary>
        /// Read only for AbsenceCause components. A value missing from the request stays 0 and is
        /// passed on unchanged.
        /// </summary>
        [DataMember(Name = nameof(AbsenceCauseId))]
        public long AbsenceCauseId { get; set; }

        /// <summary>
        /// Read only for PremiumDefinition components, together with
        /// PremiumDefinitionEvaluationType.
        /// </summary>
        [DataMember(Name = nameof(PremiumDefinitionId))]
        public long PremiumDefinitionId { get; set; }

        [DataMember(Name = nameof(PremiumDefinitionEvaluationType))]
        public PremiumDefinitionComponentEvaluationTypeWebApi PremiumDefinitionEvaluationType { get; set; }

        public CreateCalculationComponentDto ToCreateCalculationComponentDto()
        {
            // The connector is set for every component type, before the switch picks the content.
            var component = new CreateCalculationComponentDto
            {
                Connector = (ConnectorType?)Connector
            };

            // Exactly one sub-component property is filled, and the others are left untouched.
            // Example: ComponentType AbsenceCause with AbsenceCauseId 12 gives a DTO whose
            // AbsenceCauseComponent has id 12, while TimeSpanCalculationResultType,
            // DayCalculationResultType and the premium fields are not read at all.
            switch (ComponentType)
            {
                case ComponentTypeWebApi.TimeSpanCalculationResult:
                    // The WebApi result type is cast to the model enum by its number.
                    component.TimeSpanCalculationResultComponent = new CreateTimeSpanCalculationResultWageTypeComponentDto { CalculationResultType = (TimeSpanCalculationResultType)TimeSpanCalculationResultType };
                    break;
                case ComponentTypeWebApi.DayCalculationResult:
                    component.DayCalculationResultComponent = new CreateDayCalculationResultWageTypeComponentDto { CalculationResultType = (DayCalculationResultType)DayCalculationResultType };
                    break;
                case ComponentTypeWebApi.AbsenceCause:
                    component.AbsenceCauseComponent = new CreateAbsenceCauseWageTypeComponentDto { AbsenceCauseId = AbsenceCauseId };
                    break;
                case ComponentTypeWebApi.PremiumDefinition:
                    // Both the premium definition id and its evaluation type come from this model.
                    // The evaluation type is cast by number like the other enums.
                    component.PremiumDefinitionComponent = new CreatePremiumDefinitionWageTypeComponentDto { PremiumDefinitionId = PremiumDefinitionId, EvaluationType = (PremiumDefinitionComponentEvaluationType)PremiumDefinitionEvaluationType };
                    break;
                default:
                    // Any other ComponentType, such as an undefined number sent by a client,
                    // throws ArgumentOutOfRangeException, so a component is never returned without
                    // content.
                    throw new ArgumentOutOfRangeException(nameof(ComponentType), ComponentType, null);
            }

            return component;
        }
    }
}
