/*
 * Computes, for each staff member, monthly totals for the wage types that the export definitions'
 * monthly capturing definitions contain. It first builds two lookups, one for time-span wage types
 * and one for day wage types, mapping each distinct wage type to the Ids of the export definitions
 * that include it. Then, per valid staff member, it narrows that staff's working days to those
 * belonging to the matching export definitions and passes them to the injected wage-type
 * calculator. Non-null results are gathered into per-staff dictionaries keyed by wage type Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Calculation
{
    public class MonthlyCapturingDefinitionCalculationCore : IMonthlyCapturingDefinitionCalculationCore
    {
        /// <summary>
        /// Does the actual per-wage-type monthly arithmetic; this class only chooses which working
        /// days each wage type sees.
        /// </summary>
        private readonly IWageTypeCalculationCore wageTypeCalculationCore;


        public MonthlyCapturingDefinitionCalculationCore(IWageTypeCalculationCore wageTypeCalculationCore)
        {
            this.wageTypeCalculationCore = wageTypeCalculationCore;
        }



        /// <summary>
        /// Builds both lookups once, before the staff loop, so the scan over all export definitions
        /// is not repeated for every staff member.
        /// </summary>
        public CalculatedMonthlyCapturingDefinitionDto CalculateMonthlyCapturingDefinition<TExportDefinitionForCalculationDto, TMonthlyCapturingDefinitionForCalculationBaseDto>(ExportCalculationBaseDto<TExportDefinitionForCalculationDto, TMonthlyCapturingDefinitionForCalculationBaseDto> calculationBase) where TExportDefinitionForCalculationDto : ExportDefinitionForCalculationBaseDto<TMonthlyCapturingDefinitionForCalculationBaseDto> where TMonthlyCapturingDefinitionForCalculationBaseDto : MonthlyCapturingDefinitionForCalculationBaseDto
        {
            IDictionary<TimeSpanWageTypeForCalculationDto, IEnumerable<long>> timeSpanWageTypesInExportDefinitionsReferenceDictionary = GenerateTimeSpanWageTypesUsedInExportDefinitionsDictionary(calculationBase);
            IDictionary<DayWageTypeForCalculationDto, IEnumerable<long>> dayWageTypesInExportDefinitionsReferenceDictionary = GenerateDayWageTypesUsedInExportDefinitionsDictionary(calculationBase);



            IList<CalculatedMonthlyCapturingDefinitionOfStaffDto> calculatedMonthlyCapturingDefinitionOfStaff = new List<CalculatedMonthlyCapturingDefinitionOfStaffDto>();

            // One entry is added per staff member, in the order of ValidStaffForCalculation, even
            // when none of their working days match a wage type.
            foreach (StaffForExportCalculationBaseDto staffToCalculate in calculationBase.ValidStaffForCalculation)
            {
                CalculatedMonthlyCapturingDefinitionOfStaffDto calculatedMonthlyCapturingDefinitionOfSingleStaff = CalculateMonthlyCapturingDefinitionOfStaff(staffToCalculate, timeSpanWageTypesInExportDefinitionsReferenceDictionary, dayWageTypesInExportDefinitionsReferenceDictionary);
                calculatedMonthlyCapturingDefinitionOfStaff.Add(calculatedMonthlyCapturingDefinitionOfSingleStaff);
            }

            var calculatedMonthlyCapturingDefinition = new CalculatedMonthlyCapturingDefinitionDto
            {
                Staff = calculatedMonthlyCapturingDefinitionOfStaff
            };

            return calculatedMonthlyCapturingDefinition;
        }

        private IDictionary<TimeSpanWageTypeForCalculationDto, IEnumerable<long>> GenerateTimeSpanWageTypesUsedInExportDefinitionsDictionary<TExportDefinitionForCalculationDto, TMonthlyCapturingDefinitionForCalculationBaseDto>(ExportCalculationBaseDto<TExportDefinitionForCalculationDto, TMonthlyCapturingDefinitionForCalculationBaseDto> calculationBase) where TExportDefinitionForCalculationDto : ExportDefinitionForCalculationBaseDto<TMonthlyCapturingDefinitionForCalculationBaseDto> where TMonthlyCapturingDefinitionForCalculationBaseDto : MonthlyCapturingDefinitionForCalculationBaseDto
        {
            CheckUtils.EnsureNotNull(calculationBase);

            // Flattens all definitions' time-span wage types and keeps one instance per Id as the
            // key. For each key, the value lists the Ids of every definition whose capturing
            // definition holds a wage type with that Id. Example: definitions 1 and 3 contain Id 7
            // and definition 2 does not, so the key for Id 7 maps to [1, 3]. ToList fixes the
            // value so it is not re-enumerated on every later read.
            return calculationBase.ExportDefinitions.SelectMany(exportDefinition => exportDefinition.MonthlyCapturingDefinition.TimeSpanWageTypes)
                 .Distinct(timeSpanWageType => timeSpanWageType.Id)
                 .ToDictionary<TimeSpanWageTypeForCalculationDto, TimeSpanWageTypeForCalculationDto, IEnumerable<long>>(timeSpanWageType => timeSpanWageType, timeSpanWageType => calculationBase.ExportDefinitions.Where(exportDefinition => exportDefinition.MonthlyCapturingDefinition.TimeSpanWageTypes
                    .Any(timeSpanWageTypeFromMonthlyCapturingDefinition => timeSpanWageTypeFromMonthlyCapturingDefinition.Id == timeSpanWageType.Id))
                 .Select(exportDefinition => exportDefinition.Id)
                 .ToList());
        }

        private IDictionary<DayWageTypeForCalculationDto, IEnumerable<long>> GenerateDayWageTypesUsedInExportDefinitionsDictionary<TExportDefinitionForCalculationDto, TMonthlyCapturingDefinitionForCalculationBaseDto>(ExportCalculationBaseDto<TExportDefinitionForCalculationDto, TMonthlyCapturingDefinitionForCalculationBaseDto> calculationBase) where TExportDefinitionForCalculationDto : ExportDefinitionForCalculationBaseDto<TMonthlyCapturingDefinitionForCalculationBaseDto> where TMonthlyCapturingDefinitionForCalculationBaseDto : MonthlyCapturingDefinitionForCalculationBaseDto
        {
            CheckUtils.EnsureNotNull(calculationBase);

            // Same construction as the time-span lookup, applied to day wage types; both lookups
            // match wage types by Id, not by object identity.
            return calculationBase.ExportDefinitions.SelectMany(exportDefinition => exportDefinition.MonthlyCapturingDefinition.DayWageTypes)
                 .Distinct(dayWageType => dayWageType.Id)
                 .ToDictionary<DayWageTypeForCalculationDto, DayWageTypeForCalculationDto, IEnumerable<long>>(dayWageType => dayWageType, dayWageType => calculationBase.ExportDefinitions.Where(exportDefinition => exportDefinition.MonthlyCapturingDefinition.DayWageTypes
                    .Any(dayWageTypeFromMonthlyCapturingDefinition => dayWageTypeFromMonthlyCapturingDefinition.Id == dayWageType.Id))
                 .Select(exportDefinition => exportDefinition.Id)
                 .ToList());
        }

        /// <summary>
        /// Evaluates every wage type from both lookups against this staff member's working days and
        /// returns the two Id-keyed result dictionaries together with the staff Id.
        /// </summary>
        private CalculatedMonthlyCapturingDefinitionOfStaffDto CalculateMonthlyCapturingDefinitionOfStaff(StaffForExportCalculationBaseDto staffToCalculate, IDictionary<TimeSpanWageTypeForCalculationDto, IEnumerable<long>> timeSpanWageTypesUsedInExportDefinitions, IDictionary<DayWageTypeForCalculationDto, IEnumerable<long>> dayWageTypesUsedInExportDefinitions)
        {
            CheckUtils.EnsureNotNull(staffToCalculate, timeSpanWageTypesUsedInExportDefinitions, dayWageTypesUsedInExportDefinitions);

            IDictionary<long, TimeSpan> timeSpanWageTypeEvaluation = new Dictionary<long, TimeSpan>();

            // Iterates Keys and reads each key's value back through the indexer, so the key
            // instances chosen during lookup construction are the ones used here.
            foreach (TimeSpanWageTypeForCalculationDto timeSpanWageType in timeSpanWageTypesUsedInExportDefinitions.Keys)
            {
                IEnumerable<long> exportDefinitionsUsingWageType = timeSpanWageTypesUsedInExportDefinitions[timeSpanWageType];
                // Keeps only days flagged valid for calculation whose export definition uses this
                // wage type. Example: days from definitions 1, 2 and 3 with the wage type mapped
                // to [1, 3] leave only the days of definitions 1 and 3. ToList hands the
                // calculator a fixed list.
                IEnumerable<EvaluatedWorkingDayDto> workingDaysOfFromExportDefinitions = staffToCalculate.WorkingDays.Where(workingDay => workingDay.IsValidForCalculation && exportDefinitionsUsingWageType.Contains(workingDay.ExportDefinitionId.Value)).Select(workingDay => workingDay.EvaluatedWorkingDay).ToList();

                EvaluatedTimeSpanWageTypeDto evaluatedWageType = wageTypeCalculationCore.CalculateTimeSpanWageTypeForMonth(timeSpanWageType, workingDaysOfFromExportDefinitions);

                // A null result means no value for this wage type, so its Id is simply absent from
                // the dictionary. The indexer overwrites rather than throws if the same WageTypeId
                // is returned twice.
                if (evaluatedWageType != null)
                {
                    timeSpanWageTypeEvaluation[evaluatedWageType.WageTypeId] = evaluatedWageType.Value;
                }
            }

            // Day wage types yield a double per Id, in place of the TimeSpan used for time-span
            // wage types.
            IDictionary<long, double> dayWageTypeEvaluation = new Dictionary<long, double>();

            foreach (DayWageTypeForCalculationDto dayWageType in dayWageTypesUsedInExportDefinitions.Keys)
            {
                IEnumerable<long> exportDefinitionsUsingWageType = dayWageTypesUsedInExportDefinitions[dayWageType];
                // Uses the same day filter as the time-span loop, so both kinds of wage type see
                // equally chosen working days.
                IEnumerable<EvaluatedWorkingDayDto> workingDaysOfFromExportDefinitions = staffToCalculate.WorkingDays.Where(workingDay => workingDay.IsValidForCalculation && exportDefinitionsUsingWageType.Contains(workingDay.ExportDefinitionId.Value)).Select(workingDay => workingDay.EvaluatedWorkingDay).ToList();

                EvaluatedDayWageTypeDto evaluatedDayWageType = wageTypeCalculationCore.CalculateDayWageTypeForMonth(dayWageType, workingDaysOfFromExportDefinitions);

                if (evaluatedDayWageType != null)
                {
                    // As above, a null result omits the Id, and a repeated Id keeps the last
                    // value.
                    dayWageTypeEvaluation[evaluatedDayWageType.WageTypeId] = evaluatedDayWageType.Value;
                }
            }


            // Both dictionaries may be empty when no wage type produced a result for this staff
            // member.
            var calculatedMonthlyCapturingDefinition = new CalculatedMonthlyCapturingDefinitionOfStaffDto
            {
                StaffId = staffToCalculate.Id,
                TimeSpanWageTypeEvaluation = timeSpanWageTypeEvaluation,
                DayWageTypeEvaluation = dayWageTypeEvaluation
            };

            return calculatedMonthlyCapturingDefinition;
        }
    }
}
