/*
 * A thin layer over the software information database accessor that reads and saves the stored
 * software update information and each user's last dismissal date for it. Its only logic sets the
 * date of the next update check, a few days ahead with a random spread, whenever the information
 * is saved.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Information;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.Information;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.Information
{
	public class SoftwareInformationCore : ISoftwareInformationCore
	{
		private readonly ISoftwareInformationDatabaseAccessor softwareInformationDatabaseAccessor;
		/// <summary>
		/// Minimum number of days until the next update check.
		/// </summary>
		private const int baseNextCheckDays = 7;
		/// <summary>
		/// Exclusive upper bound for the random extra days: Random.Next(5) yields 0 to 4, so the
		/// next check lands 7 to 11 days after today.
		/// </summary>
		private const int randomNextCheckDays = 5;

		public SoftwareInformationCore(ISoftwareInformationDatabaseAccessor softwareInformationDatabaseAccessor) {
			this.softwareInformationDatabaseAccessor = softwareInformationDatabaseAccessor;
		}

		public async Task<SoftwareUpdateInformationDto> GetCurrentSoftwareUpdateInformationAsync(CancellationToken cancellationToken = default) {
			return await softwareInformationDatabaseAccessor.GetCurrentSoftwareUpdateInformationAsync(cancellationToken);
		}

		/// <summary>
		/// Overwrites any NextCheckDate already on the passed DTO, changing the caller's object
		/// before saving it. Example: a random draw of 3 gives today plus 7 + 3 = 10 days.
		/// </summary>
		public async Task<SoftwareUpdateInformationDto> SaveCurrentSoftwareUpdateInformationAsync(SoftwareUpdateInformationDto softwareUpdateInformationDto,
		                                                                                          CancellationToken cancellationToken = default) {
			// Takes today's local date as an Itenso date before adding the days, so the result is
			// a whole date with no time part.
			var nextCheckDate = ItensoDateUtils.ToItensoDate(DateTime.Now)
			                                   .AddDays(baseNextCheckDays + new Random().Next(randomNextCheckDays));
			softwareUpdateInformationDto.NextCheckDate = nextCheckDate;
			return await softwareInformationDatabaseAccessor.SaveCurrentSoftwareUpdateInformationAsync(softwareUpdateInformationDto, cancellationToken);
		}

		public async Task<Date?> GetSoftwareUpdateInformationLastDismissedDateAsync(long userId, CancellationToken cancellationToken = default) {
			return await softwareInformationDatabaseAccessor.GetSoftwareUpdateInformationLastDismissedDateAsync(userId, cancellationToken);
		}

		/// <summary>
		/// dismissedDate may be null and is passed through as given; the value the accessor returns
		/// is handed back.
		/// </summary>
		public async Task<Date?> SetSoftwareUpdateInformationLastDismissedDateAsync(long userId, Date? dismissedDate, CancellationToken cancellationToken = default) {
			return await softwareInformationDatabaseAccessor.SetSoftwareUpdateInformationLastDismissedDateAsync(userId, dismissedDate, cancellationToken);
		}
	}
}
