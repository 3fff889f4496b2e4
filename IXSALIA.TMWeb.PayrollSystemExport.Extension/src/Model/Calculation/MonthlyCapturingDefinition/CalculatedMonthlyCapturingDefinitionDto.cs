/*
 * Wraps the per-staff calculation results as one sequence, the value carried by
 * CalculatedDalugExportDto.MonthlyCapturingDefinition.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition
{
    public class CalculatedMonthlyCapturingDefinitionDto
    {
        public CalculatedMonthlyCapturingDefinitionDto()
        {}

        public IEnumerable<CalculatedMonthlyCapturingDefinitionOfStaffDto> Staff { get; set; }
    }
}
