namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation
{
    /// <summary>
    /// The value in days of a day wage type for one staff member and month.
    /// </summary>
    public class EvaluatedDayWageTypeDto
    {
        public long WageTypeId { get; set; }
        public double Value { get; set; }
    }
}
