using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    /// <summary>
    /// Holds information about a single fixed time account correction.
    /// </summary>
    public class ImportFixedTimeAccountCorrectionDto
    {
        /// <summary>
        /// Gets or sets the number of the staff the correction belongs to.
        /// </summary>
        public Int64 StaffNumber { get; set; }

        /// <summary>
        /// Gets or sets the relevant date of the correction.
        /// </summary>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// Gets or sets the credited hours to account.
        /// </summary>
        public TimeSpan CreditedHours { get; set; }

        /// <summary>
        /// Gets or sets tne comment of the correction.
        /// </summary>
        public String Comment { get; set; }
    }
}
