/*
 * Plain settable data with no logic. Unlike the create and edit inputs, it holds a concrete time
 * frame instead of working days plus start and end times.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.MandatoryOvertime
{
    /// <summary>
    /// A mandatory overtime placed onto one working day.
    /// </summary>
    public class CalculatedMandatoryOvertimeDefinitionDto
    {
        public CalculatedMandatoryOvertimeDefinitionDto()
        {
        }

        public MandatoryOvertimeImpactType Impact { get; set; }

        public ITimeFrame ValidityPeriod { get; set; }

        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }
    }
}
