using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.Information;

namespace IXSALIA.TMWeb.TMWebEntityModel.Information
{
    /// <summary>
    /// One released version named by the update information. Information and version form the
    /// key, and the rows are deleted with their information.
    /// </summary>
    public class SoftwareUpdateReleaseInformation
    {
        [Key, Column(Order = 0)]
        public long SoftwareUpdateInformationId { get; set; }

        public virtual SoftwareUpdateInformation SoftwareUpdateInformation { get; set; }

        [Key, Column(Order = 1)]
        [Required]
        [MaxLength(ValidationLengths.ReallyShortInput)]
        public string Version { get; set; }

        /// <summary>
        /// The release date of the version.
        /// </summary>
        public DateTime CreationTime { get; set; }

        public SoftwareUpdateReleaseInformationDto ToDto()
        {
            return new SoftwareUpdateReleaseInformationDto
            {
                Version = Version,
                ReleaseDate = CreationTime.ToItensoDate()
            };
        }
    }
}
