/*
 * Books analysed bookings from two terminal kinds, Plus6 and Plus7, as time bookings and reports
 * one result per input booking. Each import method checks the bookings that are still trouble-free
 * and puts the bookable ones into a dictionary that maps the analysed instance to a create dto.
 * Bookings that cannot be booked get a TroubleType set directly on that same instance.
 * CreateTimeBookingsAsync then skips bookings already stored, creates the rest in one batch and
 * returns the set of booked instances. Each result is successful only if its instance is in that
 * set.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TimeBooking
{
    /// <summary>
    /// Books analysed terminal bookings (PLUS6 and PLUS7) as time bookings. Every input booking
    /// yields one result that refers to the same analysed instance. A booking that cannot be
    /// booked keeps or gets a trouble type on its analysed instance, so the caller can store it as
    /// trouble booking.
    /// </summary>
    public class ExternalTimeBookingImportCore : IExternalTimeBookingImportCore
    {
        #region Fields

        /// <summary>
        /// Static, so every instance writes to the same logger.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ExternalTimeBookingImportCore>();

        private readonly IStaffCore staffCore;

        private readonly ITimeBookingCore timeBookingCore;

        private readonly IGetTimeBookingCore getTimeBookingCore;

        #endregion Fields

        #region Constructors

        public ExternalTimeBookingImportCore(IStaffCore staffCore, ITimeBookingCore timeBookingCore, IGetTimeBookingCore getTimeBookingCore)
        {
            this.staffCore = staffCore;
            this.timeBookingCore = timeBookingCore;
            this.getTimeBookingCore = getTimeBookingCore;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The staff is looked up again by the staff number of the booking; a staff number that is
        /// no longer known marks the booking with StaffIsUnknown.
        /// </summary>
        public async Task<IEnumerable<ImportAnalysedPlus6TimeBookingResultDto>> ImportAnalysedPlus6TimeBookingsAsync(
            IEnumerable<AnalysedPlus6TimeBookingDto> analysedPlus6TimeBookings,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(analysedPlus6TimeBookings);

            // Materialised once, so the enumerable is read a single time, and the instances whose
            // TroubleType is set below are the ones reported in the results.
            var analysedBookings = analysedPlus6TimeBookings.ToList();
            var timeBookingsToCreate = new Dictionary<AnalysedTimeBookingDto<Plus6TimeBookingDto>, CreateTimeBookingDto>();

            // Bookings that already carry a trouble type are left out here and always come back
            // with WasSuccessful false. Grouping by staff number costs one lookup per distinct
            // number: five bookings from two staff numbers take two lookups.
            foreach (var staffNumberGroup in analysedBookings.Where(booking => booking.IsTroubleFree).GroupBy(booking => booking.Booking.StaffNumber))
            {
                // A null id marks every booking of this group StaffIsUnknown in the loop below.
                long? staffId = await staffCore.GetIdOfStaffByStaffNumberAsync(staffNumberGroup.Key, cancellationToken);

                foreach (var analysedBooking in staffNumberGroup)
                {
                    // The type is converted before the staff check, so an unmapped type logs its
                    // warning even when the staff turns out to be unknown.
                    BookingType bookingType = ConvertPlus6ToTMWebBookingType(analysedBooking.Booking.BookingType);

                    // The staff check comes first, so a booking with both an unknown staff and an
                    // unsupported type ends up with StaffIsUnknown.
                    if (!staffId.HasValue)
                    {
                        analysedBooking.TroubleType = TroubleType.StaffIsUnknown;
                    }
                    else if (bookingType == BookingType.Unknown)
                    {
                        analysedBooking.TroubleType = TroubleType.BookingTypeNotSupported;
                    }
                    else
                    {
                        // The offset comes from the Kind of the stored DateTime: local offset for
                        // Local or Unspecified, zero for Utc.
                        var timestamp = new DateTimeOffset(analysedBooking.Booking.BookingTimestamp);
                        timeBookingsToCreate[analysedBooking] = GenerateCreateTimeBookingDto(staffId.Value, timestamp, bookingType, BookingOriginType.Plus6, analysedBooking.Booking.TerminalId);
                    }
                }
            }

            var wasImported = await CreateTimeBookingsAsync(timeBookingsToCreate, cancellationToken);

            // The results keep input order, and ToList evaluates Contains now, after the trouble
            // types from the batch have been set.
            return analysedBookings
                .Select(analysedBooking => new ImportAnalysedPlus6TimeBookingResultDto
                {
                    AnalysedPlus6TimeBooking = analysedBooking,
                    WasSuccessful = wasImported.Contains(analysedBooking)
                })
                .ToList();
        }

        /// <summary>
        /// Only the four booking types a PLUS6 terminal books map to TM Web types; any other value
        /// gives Unknown.
        /// </summary>
        public BookingType ConvertPlus6ToTMWebBookingType(Plus6BookingType plus6BookingType)
        {
            // For example, Go maps to Go, while any value outside the four cases logs a warning
            // and returns Unknown, which the Plus6 import turns into BookingTypeNotSupported.
            switch (plus6BookingType)
            {
                case Plus6BookingType.Come:
                    return BookingType.Come;

                case Plus6BookingType.Go:
                    return BookingType.Go;

                case Plus6BookingType.CommonWorkBooking:
                    return BookingType.CommonWorkBooking;

                case Plus6BookingType.OfficialAbsence:
                    return BookingType.OfficialAbsence;

                default:
                    logger.Warn($"cannot map plus6 booking type {plus6BookingType.GetNameOfValue()} to Calvemex Web booking type");
                    return BookingType.Unknown;
            }
        }

        /// <summary>
        /// The staff id and TM Web booking type come from the analysis; bookings with a trouble
        /// type are returned as not successful without being booked.
        /// </summary>
        public async Task<IEnumerable<ImportAnalysedPlus7TimeBookingResultDto>> ImportAnalysedPlus7TimeBookingsAsync(
            IEnumerable<AnalysedPlus7TimeBookingDto> analysedPlus7TimeBookings,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(analysedPlus7TimeBookings);

            var analysedBookings = analysedPlus7TimeBookings.ToList();
            var timeBookingsToCreate = new Dictionary<AnalysedTimeBookingDto<TMWebPlus7TimeBookingDto>, CreateTimeBookingDto>();

            // Unlike Plus6, no lookup is made here, because the staff id and booking type were
            // already resolved during analysis.
            foreach (var analysedBooking in analysedBookings.Where(booking => booking.IsTroubleFree))
            {
                if (!analysedBooking.StaffId.HasValue)
                {
                    // A missing staff id is reported as InvalidUid here, not as StaffIsUnknown as
                    // on the Plus6 path.
                    analysedBooking.TroubleType = TroubleType.InvalidUid;
                }
                else if (!analysedBooking.TMWebBookingType.HasValue || analysedBooking.TMWebBookingType == BookingType.Unknown)
                {
                    analysedBooking.TroubleType = TroubleType.BookingTypeNotSupported;
                }
                else
                {
                    // The Plus7 timestamp is already a DateTimeOffset and is passed through
                    // unchanged.
                    timeBookingsToCreate[analysedBooking] = GenerateCreateTimeBookingDto(analysedBooking.StaffId.Value, analysedBooking.Booking.BookingTimestamp,
                        analysedBooking.TMWebBookingType.Value, BookingOriginType.Plus7, analysedBooking.Booking.TerminalId);
                }
            }

            var wasImported = await CreateTimeBookingsAsync(timeBookingsToCreate, cancellationToken);

            return analysedBookings
                .Select(analysedBooking => new ImportAnalysedPlus7TimeBookingResultDto
                {
                    AnalysedPlus7TimeBooking = analysedBooking,
                    WasSuccessful = wasImported.Contains(analysedBooking)
                })
                .ToList();
        }

        /// <summary>
        /// Client and calculation timestamps are both the terminal time, while the server timestamp
        /// is the moment of import. Importing the same booking again therefore differs only in
        /// ServerTimestamp, which the duplicate check does not compare.
        /// </summary>
        private static CreateTimeBookingDto GenerateCreateTimeBookingDto(long staffId, DateTimeOffset timestamp, BookingType bookingType, BookingOriginType origin, long terminalId)
        {
            return new CreateTimeBookingDto
            {
                StaffId = staffId,
                ClientTimestamp = timestamp,
                ServerTimestamp = DateTimeOffset.Now,
                CalculationTimestamp = timestamp,
                BookingType = bookingType,
                Origin = origin,
                TerminalId = terminalId,
                IsStaffCreatorOfBooking = true
            };
        }

        /// <summary>
        /// Creates the bookings in one batch and returns the analysed bookings that are booked now.
        /// A booking that is already stored (same staff, timestamp, type and origin, e.g. sent again
        /// by the terminal) counts as booked and is not created twice. A booking whose creation
        /// fails gets TimeBookingCannotBeCreated.
        /// </summary>
        private async Task<ISet<AnalysedTimeBookingDto<TBooking>>> CreateTimeBookingsAsync<TBooking>(
            IDictionary<AnalysedTimeBookingDto<TBooking>, CreateTimeBookingDto> timeBookingsToCreate,
            CancellationToken cancellationToken)
        {
            // Holds the bookings already stored plus those the batch creates successfully; this
            // set is what the callers test with Contains.
            var bookedAnalysedBookings = new HashSet<AnalysedTimeBookingDto<TBooking>>();
            // Reverse map, so each batch result can be traced back to its analysed booking through
            // the CreateDto it carries.
            var analysedBookingsByCreateDto = new Dictionary<CreateTimeBookingDto, AnalysedTimeBookingDto<TBooking>>();

            foreach (var timeBookingToCreate in timeBookingsToCreate)
            {
                CreateTimeBookingDto createDto = timeBookingToCreate.Value;

                // One availability query per booking before the batch. The match is on staff,
                // calculation timestamp, type and origin, so a different terminal id does not make
                // a booking new.
                if (await getTimeBookingCore.IsTimeBookingAvailableAsync(createDto.StaffId, createDto.CalculationTimestamp, createDto.BookingType, createDto.Origin, cancellationToken))
                {
                    logger.Debug($"do not create external time booking, because it is already available (staff id: {createDto.StaffId}, " +
                                 $"calculation timestamp: {createDto.CalculationTimestamp}, booking type: {createDto.BookingType.GetNameOfValue()})");
                    // Counted as booked, so the caller reports it as successful.
                    bookedAnalysedBookings.Add(timeBookingToCreate.Key);
                    continue;
                }

                analysedBookingsByCreateDto[createDto] = timeBookingToCreate.Key;
            }

            // Skips the batch call when nothing is left. With three candidates all already stored,
            // the set of three is returned without creating anything and without the info log.
            if (analysedBookingsByCreateDto.Empty())
            {
                return bookedAnalysedBookings;
            }

            IEnumerable<CreateTimeBookingResultDto> creationResults =
                await timeBookingCore.CreateTimeBookingsAsync(analysedBookingsByCreateDto.Keys.ToList(), cancellationToken);

            foreach (CreateTimeBookingResultDto creationResult in creationResults)
            {
                // Each result must carry a create dto that was put into the map; any other key
                // makes the indexer throw.
                var analysedBooking = analysedBookingsByCreateDto[creationResult.CreateDto];

                if (creationResult.WasSuccessful)
                {
                    bookedAnalysedBookings.Add(analysedBooking);
                }
                else
                {
                    logger.Warn($"cannot create external time booking for staff id {creationResult.CreateDto.StaffId}", creationResult.Exception);
                    // This instance now carries a trouble type, so the caller can store it as a
                    // trouble booking.
                    analysedBooking.TroubleType = TroubleType.TimeBookingCannotBeCreated;
                }
            }

            // The count includes bookings that were already stored. With four candidates, one
            // already stored, two created and one failing, this logs "imported 3 of 4".
            logger.Info($"imported {bookedAnalysedBookings.Count} of {timeBookingsToCreate.Count} external time booking(s)");

            return bookedAnalysedBookings;
        }

        #endregion Methods
    }
}
