using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.Information;

namespace IXSALIA.TMWeb.TMWebEntityModel.Information
{
    /// <summary>
    /// The last known software update information; the data accessor keeps a single row.
    /// </summary>
    public class SoftwareUpdateInformation
    {
        public long Id { get; set; }

        public DateTime LastUpdateCheck { get; set; }

        /// <summary>
        /// The day on which the next update check is due.
        /// </summary>
        public DateTime RemindMeLaterTimestamp { get; set; }

        /// <summary>
        /// When the update information itself was last updated.
        /// </summary>
        public DateTime CreationTime { get; set; }

        public virtual ICollection<SoftwareUpdateReleaseInformation> Releases { get; set; } = new List<SoftwareUpdateReleaseInformation>();

        public SoftwareUpdateInformationDto ToDto()
        {
            return new SoftwareUpdateInformationDto
            {
                LastCheckedDate = LastUpdateCheck.ToItensoDate(),
                NextCheckDate = RemindMeLaterTimestamp.ToItensoDate(),
                UpdateInformationUpdated = CreationTime.ToItensoDate(),
                Releases = Releases.Select(release => release.ToDto()).ToList()
            };
        }

        /// <summary>
        /// A date the dto leaves empty keeps its stored value. Releases are matched by version:
        /// known ones are updated, new ones added and the ones the dto no longer names removed.
        /// </summary>
        public void ImportFromDto(SoftwareUpdateInformationDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            LastUpdateCheck = dto.LastCheckedDate?.DateTime ?? LastUpdateCheck;
            RemindMeLaterTimestamp = dto.NextCheckDate?.DateTime ?? RemindMeLaterTimestamp;
            CreationTime = dto.UpdateInformationUpdated?.DateTime ?? CreationTime;

            var releaseDtos = (dto.Releases ?? Enumerable.Empty<SoftwareUpdateReleaseInformationDto>()).ToList();

            foreach (var removedRelease in Releases.Where(release => releaseDtos.All(x => x.Version != release.Version)).ToList())
            {
                Releases.Remove(removedRelease);
            }

            foreach (var releaseDto in releaseDtos)
            {
                var release = Releases.FirstOrDefault(x => x.Version == releaseDto.Version);
                if (release == null)
                {
                    release = new SoftwareUpdateReleaseInformation { SoftwareUpdateInformation = this, Version = releaseDto.Version, CreationTime = CreationTime };
                    Releases.Add(release);
                }

                release.CreationTime = releaseDto.ReleaseDate?.DateTime ?? release.CreationTime;
            }
        }
    }
}
