/*
 * Lists the choices a client has when building a wage type calculation: time span and day result
 * types, absence causes, and premium definitions with their evaluation types. The converting
 * constructor turns a PossibleWageTypeComponentsDto into these Web API types. It casts model enums
 * to WebApi enums by number and copies absence causes and premium definitions into the nested
 * binding models. The parameterless constructor leaves every list null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType
{
    /// <summary>
    /// The components a wage type calculation may be built from.
    /// </summary>
    [DataContract]
    public class PossibleWageTypeComponentsBindingModel
    {
        public PossibleWageTypeComponentsBindingModel()
        {
        }

        public PossibleWageTypeComponentsBindingModel(PossibleWageTypeComponentsDto possibleComponents)
        {
            // possibleComponents and each of its four collections must be non-null, or the
            // constructor throws NullReferenceException. An empty collection gives an empty list,
            // and ToList runs every conversion now, not during serialization.
            TimeSpanCalculationResults = possibleComponents.TimeSpanCalculationResults.Select(result => (TimeSpanCalculationResultTypeWebApi)result.CalculationResultType).ToList();
            DayCalculationResults = possibleComponents.DayCalculationResults.Select(result => (DayCalculationResultTypeWebApi)result.CalculationResultType).ToList();
            // Each absence cause keeps its id, name and abbreviation. Nothing else of the DTO is
            // carried over.
            AbsenceCauses = possibleComponents.AbsenceCauses.Select(absenceCause => new PossibleAbsenceCauseBindingModel
            {
                AbsenceCauseId = absenceCause.AbsenceCauseId,
                Name = absenceCause.Name,
                Abbreviation = absenceCause.Abbreviation
            }).ToList();
            // Each premium definition carries its own list of evaluation types, also cast by
            // number, so two definitions may offer different types.
            PremiumDefinitions = possibleComponents.PremiumDefinitions.Select(premiumDefinition => new PossiblePremiumDefinitionBindingModel
            {
                PremiumDefinitionId = premiumDefinition.PremiumDefinitionId,
                Name = premiumDefinition.Name,
                ShortName = premiumDefinition.ShortName,
                EvaluationTypes = premiumDefinition.EvaluationTypes.Select(evaluationType => (PremiumDefinitionComponentEvaluationTypeWebApi)evaluationType).ToList()
            }).ToList();
        }

        /// <summary>
        /// Cast from the model's time span result types, so each value keeps its number.
        /// </summary>
        [DataMember(Name = nameof(TimeSpanCalculationResults))]
        public IEnumerable<TimeSpanCalculationResultTypeWebApi> TimeSpanCalculationResults { get; set; }

        /// <summary>
        /// Cast from the model's day result types, so each value keeps its number.
        /// </summary>
        [DataMember(Name = nameof(DayCalculationResults))]
        public IEnumerable<DayCalculationResultTypeWebApi> DayCalculationResults { get; set; }

        [DataMember(Name = nameof(AbsenceCauses))]
        public IEnumerable<PossibleAbsenceCauseBindingModel> AbsenceCauses { get; set; }

        [DataMember(Name = nameof(PremiumDefinitions))]
        public IEnumerable<PossiblePremiumDefinitionBindingModel> PremiumDefinitions { get; set; }

        /// <summary>
        /// Absence cause offered for an AbsenceCause component.
        /// </summary>
        [DataContract]
        public class PossibleAbsenceCauseBindingModel
        {
            [DataMember(Name = nameof(AbsenceCauseId))]
            public long AbsenceCauseId { get; set; }

            [DataMember(Name = nameof(Name))]
            public string Name { get; set; }

            [DataMember(Name = nameof(Abbreviation))]
            public string Abbreviation { get; set; }
        }

        /// <summary>
        /// Premium definition offered for a PremiumDefinition component, together with the
        /// evaluation types listed for it.
        /// </summary>
        [DataContract]
        public class PossiblePremiumDefinitionBindingModel
        {
            [DataMember(Name = nameof(PremiumDefinitionId))]
            public long PremiumDefinitionId { get; set; }

            [DataMember(Name = nameof(Name))]
            public string Name { get; set; }

            [DataMember(Name = nameof(ShortName))]
            public string ShortName { get; set; }

            [DataMember(Name = nameof(EvaluationTypes))]
            public IEnumerable<PremiumDefinitionComponentEvaluationTypeWebApi> EvaluationTypes { get; set; }
        }
    }
}
