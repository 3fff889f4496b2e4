/*
 * Bundles a month definition with its evaluated working days; the days default to an empty
 * sequence, so readers need not check for null.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Month
{
	public class MonthCalculationBaseDto
	{
		public IEnumerable<EvaluatedWorkingDayDto> EvaluatedWorkingDays { get; set; } = System.Linq.Enumerable.Empty<EvaluatedWorkingDayDto>();

		public MonthCalculationBaseDto()
		{}

		public MonthDefinitionDto MonthDefinition { get; set; }
    }
}
