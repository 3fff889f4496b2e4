/*
 * Converts a Lexware monthly capturing definition entity into the calculation form. Each wage type
 * is placed in the day or time-span list by its kind, with entries built for
 * LexwareCalculationComponentEntity. Wage types whose template has an empty component collection
 * are left out. The class can only be created from an entity.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lexware;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware
{
    public class LexwareMonthlyCapturingDefinitionForCalculationDto : MonthlyCapturingDefinitionForCalculationBaseDto
    {
        public LexwareMonthlyCapturingDefinitionForCalculationDto(LexwareMonthlyCapturingDefinitionEntity lexwareMonthlyCapturingDefinitionEntity)
        {
            ImportLexwareMonthlyCapturingDefinitionEntity(lexwareMonthlyCapturingDefinitionEntity);
        }

        private void ImportLexwareMonthlyCapturingDefinitionEntity(LexwareMonthlyCapturingDefinitionEntity lexwareMonthlyCapturingDefinitionEntity)
        {
            CheckUtils.EnsureNotNull(new[] {lexwareMonthlyCapturingDefinitionEntity});

            IList<TimeSpanWageTypeForCalculationDto> timeSpanWageTypes = new List<TimeSpanWageTypeForCalculationDto>();
            IList<DayWageTypeForCalculationDto> dayWageTypes = new List<DayWageTypeForCalculationDto>();

            foreach (var wageTypeEntity in lexwareMonthlyCapturingDefinitionEntity.WageTypes)
            {
                // A null component collection yields null here, not true. Only a non-null
                // collection for which Empty() returns true skips the wage type.
                if (wageTypeEntity.CalculationTemplate.CalculationComponents?.Empty() == true)
                {
                    // wage type without calculation components
                    continue;
                }

                switch (wageTypeEntity.Kind)
                {
                    case WageTypeKind.Day:
                        var dayWageTypePayrollKey = DayWageTypeForCalculationDto.Create<LexwareCalculationComponentEntity>(wageTypeEntity.Id, wageTypeEntity.CalculationTemplate);
                        dayWageTypes.Add(dayWageTypePayrollKey);
                        break;
                    case WageTypeKind.TimeSpan:
                        // This is the same classification as the Dalug import; only the component
                        // entity type argument differs.
                        var timeSpanWageTypePayrollKey = TimeSpanWageTypeForCalculationDto.Create<LexwareCalculationComponentEntity>(wageTypeEntity.Id, wageTypeEntity.CalculationTemplate);
                        timeSpanWageTypes.Add(timeSpanWageTypePayrollKey);
                        break;
                    default:
                        // An unsupported kind throws NotSupportedException naming that kind and
                        // stops the whole import.
                        throw new NotSupportedException("not implemented for " + wageTypeEntity.Kind.GetNameOfValue());
                }
            }

            // Both properties are set only once every wage type has been classified. If the loop
            // throws, the constructor fails and no instance is produced.
            TimeSpanWageTypes = timeSpanWageTypes;
            DayWageTypes = dayWageTypes;
        }

    }
}
