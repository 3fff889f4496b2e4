/*
 * Holds one staff member's calculated values in two dictionaries keyed by long: TimeSpan values in
 * TimeSpanWageTypeEvaluation and double values in DayWageTypeEvaluation.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition
{
    public class CalculatedMonthlyCapturingDefinitionOfStaffDto
    {
        public CalculatedMonthlyCapturingDefinitionOfStaffDto()
        {}

        public long StaffId { get; set; }
        public IDictionary<long, TimeSpan> TimeSpanWageTypeEvaluation { get; set; }
        public IDictionary<long, double> DayWageTypeEvaluation { get; set; }
    }
}
