using System;
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Exception.WorkingTimeStatus
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the WorkingTimeStatusBoardNotFoundException class.
    /// </summary>
    [Serializable()]
    public class WorkingTimeStatusBoardNotFoundException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingTimeStatusBoardNotFoundException"/> class.
        /// </summary>
        public WorkingTimeStatusBoardNotFoundException()
            : this (string.Empty)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingTimeStatusBoardNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public WorkingTimeStatusBoardNotFoundException(string message)
            : base(ExceptionType.WorkingTimeStatusBoardWorkingTimeStatusBoardNotFoundException, message)
        {
            // empty constructor
        }
    }
}
