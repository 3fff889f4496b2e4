/*
 * Turns a batch of time bookings sent from the app into regular time bookings and reports a result
 * for each one. Each app booking is converted with origin App and the current server time. One
 * that already exists for the same staff, time, type and origin is reported as successful without
 * being created. The rest go to ITimeBookingCore in a single batch call, and each returned result
 * is matched back to its app booking through the CreateTimeBookingDto instance. A summary log of
 * successes and failures ends the method.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.Model.TimeBooking;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.Core.App.TimeBooking
{
	public class AppTimeBookingCore : IAppTimeBookingCore
	{
		#region fields

		private static readonly ILogger logger = LoggingFactory.CreateLogger<AppTimeBookingCore>();

		private readonly ITimeBookingCore timeBookingCore;
		private readonly IGetTimeBookingCore getTimeBookingCore;

		#endregion fields

		#region constructors

		public AppTimeBookingCore(IGetTimeBookingCore getTimeBookingCore, ITimeBookingCore timeBookingCore)
		{
			this.getTimeBookingCore = getTimeBookingCore;
			this.timeBookingCore = timeBookingCore;
		}

		#endregion constructors

		#region methods

		public async Task<IEnumerable<AppTimeBookingCreationResultDto>> CreateAppBookingsAsync(IEnumerable<CreateAppTimeBookingDto> appTimeBookingsToCreate, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(appTimeBookingsToCreate);

			// An empty input returns at once, without availability checks or a create call.
			if (appTimeBookingsToCreate.Empty())
			{
				return Enumerable.Empty<AppTimeBookingCreationResultDto>();
			}

			// Maps every input to its CreateTimeBookingDto, or to null when the booking already
			// exists; inputs that compare equal share one key, and the later assignment replaces
			// the earlier one.
			IDictionary<CreateAppTimeBookingDto, CreateTimeBookingDto> createDtoMapping = new Dictionary<CreateAppTimeBookingDto, CreateTimeBookingDto>(appTimeBookingsToCreate.Count());
			IList<AppTimeBookingCreationResultDto> appTimeBookingCreationResults = new List<AppTimeBookingCreationResultDto>();

			// fill create dto mapping
			foreach (CreateAppTimeBookingDto appTimeBookingToCreate in appTimeBookingsToCreate)
			{
				// RelevantTimestamp becomes the calculation time, while the server timestamp is
				// taken separately for each booking at the moment it is converted.
				var createTimeBookingDto = new CreateTimeBookingDto
				{
					StaffId = appTimeBookingToCreate.StaffId,
					ClientTimestamp = appTimeBookingToCreate.ClientTimestamp,
					ServerTimestamp = DateTimeOffset.Now,
					CalculationTimestamp = appTimeBookingToCreate.RelevantTimestamp,
					Origin = BookingOriginType.App,
					BookingType = ConvertAppBookingTypeToBookingType(appTimeBookingToCreate.Type),
					IsStaffCreatorOfBooking = true
				};

				// The existence check uses the same staff id, calculation time, type and origin
				// that the new booking would get.
				if (await getTimeBookingCore.IsTimeBookingAvailableAsync(createTimeBookingDto.StaffId, createTimeBookingDto.CalculationTimestamp, createTimeBookingDto.BookingType, createTimeBookingDto.Origin, cancellationToken))
				{
					// An existing booking counts as successful with no CreatedTimeBooking, so
					// sending the same booking again yields success rather than a second booking.
					appTimeBookingCreationResults.Add(new AppTimeBookingCreationResultDto
					{
						CreatedTimeBooking = null,
						CreateDto = appTimeBookingToCreate,
						ResultType = AppTimeBookingCreationResultType.Successful
					});
					logger.Debug($"do not create app time booking, because it is already available (staff id: {createTimeBookingDto.StaffId}, " +
						$"calculation timestamp: {createTimeBookingDto.CalculationTimestamp}, booking type: {createTimeBookingDto.BookingType.GetNameOfValue()}, " +
						$"origin = {createTimeBookingDto.Origin.GetNameOfValue()})");
					createDtoMapping[appTimeBookingToCreate] = null;
				}
				else
				{
					createDtoMapping[appTimeBookingToCreate] = createTimeBookingDto;
				}
			}

			// Only non-null entries are created, all in one call; an empty list is still passed
			// when every booking already existed.
			IEnumerable<CreateTimeBookingResultDto> createTimeBookingResults = await timeBookingCore.CreateTimeBookingsAsync(createDtoMapping.Values.Where(x => x != null).ToList(), cancellationToken);

			// fill results
			foreach (CreateAppTimeBookingDto appTimeBookingToCreate in appTimeBookingsToCreate)
			{
				// Results are appended in input order after the existing-booking results added in
				// the first loop. For example, inputs A, B and C, with B already existing, give B
				// first, then A and C.
				CreateTimeBookingDto createTimeBookingDto = createDtoMapping[appTimeBookingToCreate];

				if (createTimeBookingDto != null)
				{
					// Matching is by reference to the CreateTimeBookingDto passed in, so this
					// relies on the result carrying that same instance back.
					CreateTimeBookingResultDto createTimeBookingResult = createTimeBookingResults.FirstOrDefault(x => x.CreateDto == createTimeBookingDto);

					if (createTimeBookingResult == null)
					{
						// An unmatched booking is logged and gets no result entry, so the returned
						// list can be shorter than the input.
						logger.Warn("created time booking cannot be mapped to app time booking to create");
						continue;
					}

					AppTimeBookingCreationResultType createAppTimeBookingResultType;

					if (createTimeBookingResult.WasSuccessful)
					{
						createAppTimeBookingResultType = AppTimeBookingCreationResultType.Successful;
					}
					else
					{
						createAppTimeBookingResultType = AppTimeBookingCreationResultType.Failed;
					}

					var appTimeBookingCreationResult = new AppTimeBookingCreationResultDto
					{
						CreatedTimeBooking = createTimeBookingResult.CreatedTimeBooking,
						ResultType = createAppTimeBookingResultType,
						CreateDto = appTimeBookingToCreate
					};

					appTimeBookingCreationResults.Add(appTimeBookingCreationResult);
				}
			}

			int successfullyCreatedBookingsCount = appTimeBookingCreationResults.Count(result => result.WasSuccessful);
			// Failures are the total results minus the successes; for example, 5 results with 3
			// successful give 2 failed. Unmatched bookings appear in neither count.
			int failedCreatedBookingsCount = appTimeBookingCreationResults.Count() - successfullyCreatedBookingsCount;
			// Lists every distinct staff id from the input, including those whose bookings failed
			// or already existed.
			IEnumerable<long> staffIdsWithCreatedBooking = appTimeBookingsToCreate.Select(x => x.StaffId).Distinct().ToList();
			logger.Info($"created {successfullyCreatedBookingsCount} time booking(s) ({failedCreatedBookingsCount} failed) from the app " +
				$"for staff with id(s): {string.Join(", ", staffIdsWithCreatedBooking)}");

			return appTimeBookingCreationResults;
		}

		private static BookingType ConvertAppBookingTypeToBookingType(AppBookingType appBookingType)
		{
			switch (appBookingType)
			{
				case AppBookingType.CommonWorkBooking:
					return BookingType.CommonWorkBooking;

				case AppBookingType.Come:
					return BookingType.Come;

				case AppBookingType.Go:
					return BookingType.Go;

				case AppBookingType.OfficialAbsence:
					return BookingType.OfficialAbsence;

				default:
					// Only the four listed types are accepted; any other value throws
					// NotSupportedException during the first loop, before the batch create call
					// runs.
					throw new NotSupportedException();
			}
		}

		#endregion methods
	}
}
