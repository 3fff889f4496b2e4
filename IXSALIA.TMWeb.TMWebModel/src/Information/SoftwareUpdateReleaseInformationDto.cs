using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Information
{
    /// <summary>
    /// One available release.
    /// </summary>
    public class SoftwareUpdateReleaseInformationDto
    {
        /// <summary>
        /// Gets or sets the release date of the update.
        /// </summary>
        public Date? ReleaseDate { get; set; }

        /// <summary>
        /// Gets or sets the version of the update.
        /// </summary>
        public String Version { get; set; }
    }
}
