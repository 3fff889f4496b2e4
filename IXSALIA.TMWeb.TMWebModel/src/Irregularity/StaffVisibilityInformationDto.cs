using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity
{
    /// <summary>
    /// Visible and hidden staff ids for a report.
    /// </summary>
    public class StaffVisibilityInformationDto
    {
        public StaffVisibilityInformationDto()
        {
        }

        /// <summary>
        /// Gets or sets the ids of the visible staff.
        /// </summary>
        public IEnumerable<Int64> VisibleStaffIds { get; set; }

        /// <summary>
        /// Gets the amount of visible staff.
        /// </summary>
        public Int32 VisibleStaffAmount => VisibleStaffIds?.Count() ?? 0;

        /// <summary>
        /// Gets or sets the ids of the hidden staff.
        /// </summary>
        public IEnumerable<Int64> HiddenStaffIds { get; set; }

        /// <summary>
        /// Gets the amount of hidden staff.
        /// </summary>
        public Int32 HiddenStaffAmount => HiddenStaffIds?.Count() ?? 0;
    }
}
