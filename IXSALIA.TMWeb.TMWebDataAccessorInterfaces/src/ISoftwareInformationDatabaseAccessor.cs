/*
 * Declares asynchronous storage of a single current software update record, plus per-user reading
 * and writing of the date that user last dismissed it.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Information;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
   public interface ISoftwareInformationDatabaseAccessor
   {
      Task <SoftwareUpdateInformationDto> GetCurrentSoftwareUpdateInformationAsync(CancellationToken cancellationToken = default);

      Task<SoftwareUpdateInformationDto> SaveCurrentSoftwareUpdateInformationAsync(SoftwareUpdateInformationDto softwareUpdateInformationDto, CancellationToken cancellationToken = default);

      /// <summary>
      /// Both dismissal-date calls require an explicit cancellation token. The nullable Date lets
      /// the signature express a user with no dismissal date.
      /// </summary>
      Task<Date?> GetSoftwareUpdateInformationLastDismissedDateAsync(long userId, CancellationToken cancellationToken);

      Task<Date?> SetSoftwareUpdateInformationLastDismissedDateAsync(long userId, Date? dismissedDate, CancellationToken cancellationToken);
   }
}
