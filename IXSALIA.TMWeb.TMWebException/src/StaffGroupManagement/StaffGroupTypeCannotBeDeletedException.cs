using IXSALIA.TMWeb.TMWebException.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffGroupTypeCannotBeDeletedException class.
    /// </summary>
    [Serializable()]
    public class StaffGroupTypeCannotBeDeletedException : TMWebBaseException
    {
        /// <summary>
        /// Used only by the message and parameters; the name is never set to a value, so only the
        /// id appears.
        /// </summary>
        private readonly long staffGroupTypeId;
        private readonly string staffGroupTypeName;

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeCannotBeDeletedException"/> class.
        /// </summary>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupTypeCannotBeDeletedException(TMWebBaseException innerException)
            : base(ExceptionType.StaffGroupTypeCannotBeDeletedException, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeCannotBeDeletedException"/> class.
        /// </summary>
        /// <param name="staffGroupTypeId">the staff group type id which cannot be deleted.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupTypeCannotBeDeletedException(long staffGroupTypeId, Exception innerException)
            : base(ExceptionType.StaffGroupTypeCannotBeDeletedException, innerException)
        {
            this.staffGroupTypeId = staffGroupTypeId;
            // With a null name the parameters stay empty and the message omits the name.
            staffGroupTypeName = null;
        }

        /// <summary>
        /// A type parameter is sent only when a name is present; without a name the list is empty.
        /// </summary>
        public override IEnumerable<BaseErrorParameter> Parameters => !string.IsNullOrEmpty(staffGroupTypeName) ? new List<BaseErrorParameter>
        {
            new IdAndNameErrorParameter(staffGroupTypeId, staffGroupTypeName)
        }.ToList() : new List<BaseErrorParameter>();

        /// <summary>
        /// gets the message that describes the exception.
        /// </summary>
        public override string Message
        {
            // The message is built from the fields, so any text passed to the base class is
            // replaced.
            get
            {
                // Falls back to the id-only text when no name is known.
                if (string.IsNullOrEmpty(this.staffGroupTypeName))
                {
                    return $"the staff group type with the id {this.staffGroupTypeId} could not be deleted";
                }

                return $"the staff group type with the id {this.staffGroupTypeId} and name {this.staffGroupTypeName} could not be deleted";
            }
        }
    }
}
