using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    /// <summary>
    /// The days of a month of one staff member: from FirstDayOfMonth to LastDayOfMonth, which may
    /// differ from the calendar month when the contract defines deviant evaluation months.
    /// </summary>
    public class MonthDefinitionDto
    {
        public MonthDefinitionDto()
        {
        }

        public long StaffId { get; set; }

        public int Year { get; set; }

        public YearMonth Month { get; set; }

        public Date FirstDayOfMonth { get; set; }

        public Date LastDayOfMonth { get; set; }

        public MonthChronologicalStateType State { get; set; }

        public IDateFrame ToDateFrame()
        {
            return new DateFrame(FirstDayOfMonth, LastDayOfMonth);
        }

        public bool IsDateInside(Date date)
        {
            return FirstDayOfMonth <= date && date <= LastDayOfMonth;
        }

        /// <summary>
        /// The calendar month the month definition is named after.
        /// </summary>
        public Itenso.TimePeriod.Month ToMonth()
        {
            return new Itenso.TimePeriod.Month(Year, Month);
        }

        /// <summary>
        /// The evaluation month the month definition belongs to.
        /// </summary>
        public CalculationMonthDto ToCalculationMonth()
        {
            return new CalculationMonthDto(Year, Month, MonthType.EvaluationMonth);
        }

        /// <summary>
        /// True when the month definition is named after the calculation month's year and month;
        /// the month type is not part of a month definition.
        /// </summary>
        public bool Equals(CalculationMonthDto calculationMonth)
        {
            return calculationMonth != null && Year == calculationMonth.Year && Month == calculationMonth.YearMonth;
        }
    }
}
