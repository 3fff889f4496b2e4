namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    /// <summary>
    /// Exception is thrown if defined breaks are invalid.
    /// </summary>
    public class DefinedBreaksAreInvalidException : TMWebBaseException
    {
        /// <summary>
        /// Constructor of class DefinedBreaksAreInvalidException.
        /// </summary>
        public DefinedBreaksAreInvalidException() : this(string.Empty) { }

        /// <summary>
        /// Constructor of class DefinedBreaksAreInvalidException.
        /// </summary>
        /// <param name="message">a custom message a invalid defined break</param>
        public DefinedBreaksAreInvalidException(string message) : base(ExceptionType.DefinedBreaksAreInvalidException, message)
        { }
    }
}
