/*
 * Wraps a single EvaluatedWorkingDayDto in a settable property. The parameterless constructor
 * leaves it null, and the other constructor stores the given instance without checking it.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public class CalculatedEvaluatedWorkingDayEvent
    {

        public CalculatedEvaluatedWorkingDayEvent()
        {

        }

        public CalculatedEvaluatedWorkingDayEvent(EvaluatedWorkingDayDto calculatedEvaluatedWorkingDay)
        {

            this.CalculatedEvaluatedWorkingDay = calculatedEvaluatedWorkingDay;

        }

        public EvaluatedWorkingDayDto CalculatedEvaluatedWorkingDay
        {

            get;
            set;

        }

    }
}
