using System;
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Exception.WorkingTimeStatus
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the WorkingTimeStatusDashboardNotFoundException class.
    /// </summary>
    [Serializable()]
    public class WorkingTimeStatusDashboardNotFoundException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingTimeStatusDashboardNotFoundException"/> class.
        /// </summary>
        public WorkingTimeStatusDashboardNotFoundException()
            : this (string.Empty)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingTimeStatusDashboardNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public WorkingTimeStatusDashboardNotFoundException(string message)
            : base(ExceptionType.WorkingTimeStatusBoardWorkingTimeStatusDashboardNotFoundException, message)
        {
            // empty constructor
        }
    }
}
