/*
 * Picks an absence cause by id as a calculation component.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent.AbsenceCause
{
    public class CreateAbsenceCauseWageTypeComponentDto
    {
        public long AbsenceCauseId { get; set; }
    }
}
