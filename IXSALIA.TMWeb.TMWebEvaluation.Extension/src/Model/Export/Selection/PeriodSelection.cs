/*
 * Describes a selected period in several possible shapes side by side: a PeriodSelectionType, a
 * date frame, a month range, a single month and a nullable year. The class does not check that the
 * set members match Type.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection
{
    public class PeriodSelection
    {
        public PeriodSelectionType Type
        {
            get;
            set;
        }

        public IDateFrame Dates
        {
            get;
            set;
        }

        public CalculationMonthRangeDto Months
        {
            get;
            set;
        }

        public CalculationMonthDto Month
        {
            get;
            set;
        }

        public Eq3Year? Year
        {
            get;
            set;
        }
    }
}
