using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.TMWeb.TMWebModel.MandatoryOvertime
{
    /// <summary>
    /// Working times of a working day credited because of mandatory overtime.
    /// </summary>
    public class MandatoryOvertimeEvaluationDto
    {
        public MandatoryOvertimeEvaluationDto()
        {
        }

        public ITimeFrameEnumeration RepealedWorkingTimePeriodViolations { get; set; }

        public TimeSpan SummedCreditedWorkingTimes { get; set; }
    }
}
