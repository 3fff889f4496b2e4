/*
 * Wraps the Eq3Year for the leave information evaluation; a non-null instance marks it selected.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Evaluation
{
    public class SelectYearForEvaluationDto
    {
        public Eq3Year Year
        {
            get;
            set;
        }
    }
}
