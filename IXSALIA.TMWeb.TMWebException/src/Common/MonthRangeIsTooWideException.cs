namespace IXSALIA.TMWeb.TMWebException.Common
{
    using System;

    /// <summary>   Exception <see cref="MonthRangeIsTooWideException"/> indicates that a period is too wide.
    /// </summary>
    public class MonthRangeIsTooWideException : TMWebBaseException
    {
        /// <summary>
        /// Carries only its error type; the allowed number of months is not reported.
        /// </summary>
        public MonthRangeIsTooWideException()
            : base(ExceptionType.MonthRangeIsTooWideException)
        {
        }
    }
}
