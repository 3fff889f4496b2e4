/*
 * Offers an absence cause a calculation may use, with its name and abbreviation.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.AbsenceCause
{
    public class GetAbsenceCauseWageTypeComponentDto
    {
        public long AbsenceCauseId { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
    }
}
