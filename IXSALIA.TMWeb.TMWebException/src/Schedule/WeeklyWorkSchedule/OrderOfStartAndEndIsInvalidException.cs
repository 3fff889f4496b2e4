/*
 * Holds the start and end times and formats both into Message on each read, so start 10:00 and end
 * 08:00 give '(start = 10:00:00, end = 08:00:00)'.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
	public class OrderOfStartAndEndIsInvalidException : TMWebBaseException
	{
        private readonly TimeSpan start;
        private readonly TimeSpan end;

        public OrderOfStartAndEndIsInvalidException(TimeSpan start, TimeSpan end) : base(ExceptionType.OrderOfStartAndEndIsInvalidException)
		{
            this.start = start;
            this.end = end;
        }

        public override string Message => string.Format("the order of start and end is invalid (start = {0}, end = {1})", start, end);
    }
}
