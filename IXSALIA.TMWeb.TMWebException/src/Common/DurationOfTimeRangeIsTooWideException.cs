namespace IXSALIA.TMWeb.TMWebException.Common
{
    using System;

    /// <summary>   Exception <see cref="DurationOfTimeRangeIsTooWideException"/> indicates that a duration of a time range is too wide.
    /// </summary>
    public class DurationOfTimeRangeIsTooWideException : TMWebBaseException
    {
        /// <summary>
        /// Carries only its error type; the allowed width is not reported.
        /// </summary>
        public DurationOfTimeRangeIsTooWideException()
            : base(ExceptionType.DurationOfTimeRangeIsTooWideException)
        {
        }
    }
}
