using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Calculation
{
    /// <summary>
    /// A break of Duration due once the total time of the working day exceeds WorkedHours.
    /// </summary>
    public class DefinedWorkingDayBreakAtWorkingDayDto
    {
        public DefinedWorkingDayBreakAtWorkingDayDto(TimeSpan workedHours, TimeSpan duration, bool isForced, BreakParametersDto breakParameters)
        {
            CheckUtils.EnsureNotNull(breakParameters);

            WorkedHours = workedHours;
            Duration = duration;
            IsForced = isForced;
        }

        public TimeSpan WorkedHours { get; set; }

        public TimeSpan Duration { get; set; }

        public bool IsForced { get; set; }
    }
}
