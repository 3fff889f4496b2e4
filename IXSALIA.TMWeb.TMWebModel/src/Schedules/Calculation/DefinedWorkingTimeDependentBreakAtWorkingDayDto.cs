using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Calculation
{
    /// <summary>
    /// A break of Duration due after WorkedHours of working time; whether it is subtracted from the
    /// working time comes from the global break parameters.
    /// </summary>
    public class DefinedWorkingTimeDependentBreakAtWorkingDayDto
    {
        public DefinedWorkingTimeDependentBreakAtWorkingDayDto(TimeSpan workedHours, TimeSpan duration, bool isForced, BreakParametersDto breakParameters)
        {
            CheckUtils.EnsureNotNull(breakParameters);

            WorkedHours = workedHours;
            Duration = duration;
            IsForced = isForced;
            SubtractBreakFromWorkingTime = breakParameters.WorkingTimeDependentBreakSubtractBreakFromWorkingTime;
        }

        public TimeSpan WorkedHours { get; set; }

        public TimeSpan Duration { get; set; }

        public bool IsForced { get; set; }

        public bool SubtractBreakFromWorkingTime { get; set; }
    }
}
