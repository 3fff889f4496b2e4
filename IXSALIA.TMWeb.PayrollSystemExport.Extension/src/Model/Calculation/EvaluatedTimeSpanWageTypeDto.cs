using System;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation
{
    /// <summary>
    /// The value of a time span wage type for one staff member and month.
    /// </summary>
    public class EvaluatedTimeSpanWageTypeDto
    {
        public long WageTypeId { get; set; }
        public TimeSpan Value { get; set; }
    }
}
