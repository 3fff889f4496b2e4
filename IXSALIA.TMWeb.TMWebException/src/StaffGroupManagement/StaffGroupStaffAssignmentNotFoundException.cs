using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffGroupStaffAssignmentNotFoundException class.
    /// </summary>
    [Serializable()]
    public class StaffGroupStaffAssignmentNotFoundException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupStaffAssignmentNotFoundException"/> class.
        /// </summary>
        public StaffGroupStaffAssignmentNotFoundException()
            : base(ExceptionType.StaffGroupStaffAssignmentNotFoundException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupStaffAssignmentNotFoundException"/> class.
        /// </summary>
        /// <param name="staffGroupStaffAssignmentId">the staff group staff assignment id.</param>
        public StaffGroupStaffAssignmentNotFoundException(long staffGroupStaffAssignmentId)
            : base(ExceptionType.StaffGroupStaffAssignmentNotFoundException, $"Staff group to staff assignment with id {staffGroupStaffAssignmentId} not found. ")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupStaffAssignmentNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public StaffGroupStaffAssignmentNotFoundException(string message)
            : base(ExceptionType.StaffGroupStaffAssignmentNotFoundException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupStaffAssignmentNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupStaffAssignmentNotFoundException(string message, Exception innerException)
            : base(ExceptionType.StaffGroupStaffAssignmentNotFoundException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupStaffAssignmentNotFoundException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public StaffGroupStaffAssignmentNotFoundException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.StaffGroupStaffAssignmentNotFoundException, info, context)
        {
            // empty constructor
        }
    }
}
