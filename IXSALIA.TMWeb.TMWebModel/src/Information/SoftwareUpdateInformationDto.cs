using System.Collections.Generic;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Information
{
    /// <summary>
    /// Record of release checks. Each date is null until that event has happened.
    /// </summary>
    public class SoftwareUpdateInformationDto
    {
        /// <summary>
        /// Gets or sets the date the next check on new software releases should occur.
        /// </summary>
        public Date? NextCheckDate { get; set; }

        /// <summary>
        /// Gets or sets the date the check on new software releases was last performed.
        /// </summary>
        public Date? LastCheckedDate { get; set; }

        /// <summary>
        /// Gets or sets the date of the last update release information update.
        /// </summary>
        public Date? UpdateInformationUpdated { get; set; }

        /// <summary>
        /// Gets or sets the information about the available software releases.
        /// </summary>
        public IEnumerable<SoftwareUpdateReleaseInformationDto> Releases { get; set; }
    }
}
