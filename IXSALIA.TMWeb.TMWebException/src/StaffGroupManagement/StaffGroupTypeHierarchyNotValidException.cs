using IXSALIA.TMWeb.TMWebException.Parameter;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffGroupTypeHierarchyNotValidException class.
    /// </summary>
    [Serializable()]
    public class StaffGroupTypeHierarchyNotValidException : TMWebBaseException
    {

        /// <summary>
        /// Filled only by the id-and-name constructor; every other constructor leaves the id at
        /// zero.
        /// </summary>
        private readonly long staffGroupTypeId;
        private readonly string staffGroupTypeName;

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotValidException"/> class.
        /// </summary>
        public StaffGroupTypeHierarchyNotValidException()
            : base(ExceptionType.StaffGroupTypeHierarchyNotValidException, "Staff group type hierarchy is not valid.")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotValidException"/> class.
        /// </summary>
        /// <param name="staffGroupTypeHierarchyId">the staff group type hierarchy id.</param>
        public StaffGroupTypeHierarchyNotValidException(long staffGroupTypeHierarchyId)
            : base(ExceptionType.StaffGroupTypeHierarchyNotValidException, $"Staff group type hierarchy with id {staffGroupTypeHierarchyId} is not valid. ")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotValidException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public StaffGroupTypeHierarchyNotValidException(string message)
            : base(ExceptionType.StaffGroupTypeHierarchyNotValidException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotValidException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupTypeHierarchyNotValidException(string message, Exception innerException)
            : base(ExceptionType.StaffGroupTypeHierarchyNotValidException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotValidException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public StaffGroupTypeHierarchyNotValidException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.StaffGroupTypeHierarchyNotValidException, info, context)
        {
            // empty constructor
        }

        /// <summary>
        /// Sets no message text; the type id and name reach the client through the parameters.
        /// </summary>
        public StaffGroupTypeHierarchyNotValidException(long staffGroupTypeId, string staffGroupTypeName) : base(ExceptionType.StaffGroupTypeHierarchyNotValidException)
        {
            this.staffGroupTypeId = staffGroupTypeId;
            this.staffGroupTypeName = staffGroupTypeName;
        }

        /// <summary>
        /// An id of zero means no type was given, so the list is empty; all other constructors hit
        /// this branch.
        /// </summary>
        public override IEnumerable<BaseErrorParameter> Parameters => staffGroupTypeId != 0L ? new BaseErrorParameter[]
        {
            new IdAndNameErrorParameter(staffGroupTypeId, staffGroupTypeName)
        } : (IEnumerable<BaseErrorParameter>)new List<BaseErrorParameter>();
    }
}
