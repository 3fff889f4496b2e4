/*
 * Reports that an absence could not be replaced within a date span by an absence of another cause.
 * Constructors differ only in how the message, inner exception or serialization data reach the
 * base class, which always receives the same exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using Itenso.TimePeriod;
    using System;
    using System.Runtime.Serialization;

    public class AbsenceCouldNotBeReplacedInTimeRangeException : TMWebBaseException
    {
        public AbsenceCouldNotBeReplacedInTimeRangeException()
            : base(ExceptionType.AbsenceCouldNotBeReplacedInTimeRangeException)
        {
        }
        /// <summary>
        /// Places the absence id, the first and last day and the replacing cause's id into the
        /// message in that order, then chains to the message-and-inner-exception constructor. For
        /// id 7 and cause 3, the message starts "Absence with id 7" and ends "by absence of cause
        /// 3. ".
        /// </summary>
        public AbsenceCouldNotBeReplacedInTimeRangeException(long id, Date firstDayOfReplacement, Date lastDayOfReplacement, long absenceCauseIdOfReplacement, Exception innerException)
            : this(string.Format("Absence with id {0} could not be replaced in time frame from {1} to {2} by absence of cause {3}. ", id, firstDayOfReplacement, lastDayOfReplacement, absenceCauseIdOfReplacement), innerException)
        {
        }

        public AbsenceCouldNotBeReplacedInTimeRangeException(string message)
            : base(ExceptionType.AbsenceCouldNotBeReplacedInTimeRangeException, message)
        {
        }

        public AbsenceCouldNotBeReplacedInTimeRangeException(string message, Exception innerException)
            : base(ExceptionType.AbsenceCouldNotBeReplacedInTimeRangeException, message, innerException)
        {
        }
        public AbsenceCouldNotBeReplacedInTimeRangeException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.AbsenceCouldNotBeReplacedInTimeRangeException, info, context)
        {
        }
    }
}
