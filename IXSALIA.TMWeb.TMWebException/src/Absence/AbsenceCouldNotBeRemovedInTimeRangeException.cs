/*
 * Reports that an absence could not be removed within a date span. Each constructor passes the
 * same exception type to the base class and differs only in the message, inner exception or
 * serialization data it supplies.
 */
namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using Itenso.TimePeriod;
    using System;
    using System.Runtime.Serialization;

    public class AbsenceCouldNotBeRemovedInTimeRangeException : TMWebBaseException
    {
        public AbsenceCouldNotBeRemovedInTimeRangeException()
            : base(ExceptionType.AbsenceCouldNotBeRemovedInTimeRangeException)
        {
        }
        /// <summary>
        /// Formats the id and both boundary days into one message, then chains to the
        /// message-and-inner-exception constructor. For id 42 the message begins "Absence with id
        /// 42 could not be removed in time frame from", followed by both days as their string
        /// forms, and ends with a trailing space.
        /// </summary>
        public AbsenceCouldNotBeRemovedInTimeRangeException(long id, Date firstDayOfRemoval, Date lastDayOfRemoval, Exception innerException)
            : this(string.Format("Absence with id {0} could not be removed in time frame from {1} to {2}. ", id, firstDayOfRemoval, lastDayOfRemoval), innerException)
        {
        }
        public AbsenceCouldNotBeRemovedInTimeRangeException(string message)
            : base(ExceptionType.AbsenceCouldNotBeRemovedInTimeRangeException, message)
        {
        }

        public AbsenceCouldNotBeRemovedInTimeRangeException(string message, Exception innerException)
            : base(ExceptionType.AbsenceCouldNotBeRemovedInTimeRangeException, message, innerException)
        {
        }
        /// <summary>
        /// Rebuilds the exception from serialization data while keeping this class's exception
        /// type.
        /// </summary>
        public AbsenceCouldNotBeRemovedInTimeRangeException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.AbsenceCouldNotBeRemovedInTimeRangeException, info, context)
        {
        }
    }
}
