/*
 * Declares how the current software update information is read and saved, and how each user's last
 * dismissed date for it is read and set.
 */
using IXSALIA.TMWeb.TMWebModel.Information;
using Itenso.TimePeriod;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Information
{
    public interface ISoftwareInformationCore
    {
        Task<SoftwareUpdateInformationDto> GetCurrentSoftwareUpdateInformationAsync(CancellationToken cancellationToken = default);
        Task<SoftwareUpdateInformationDto> SaveCurrentSoftwareUpdateInformationAsync(SoftwareUpdateInformationDto softwareUpdateInformationDto, CancellationToken cancellationToken = default);

        Task<Date?> GetSoftwareUpdateInformationLastDismissedDateAsync(long userId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Unlike the other methods, this one gives the token no default, so every caller must pass
        /// one; a null dismissed date is accepted.
        /// </summary>
        Task<Date?> SetSoftwareUpdateInformationLastDismissedDateAsync(long userId, Date? dismissedDate, CancellationToken cancellationToken);
    }
}
