using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebException.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.IncomingSync;
using IXSALIA.TMWeb.TMWebModel.Sync;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;
using IXSALIA.TMWeb.TMWebTransaction;

namespace IXSALIA.TMWeb.TMWebCore.TroubleBooking
{
    /// <summary>
    /// business logic to persist and handle different trouble bookings like plus6 transponder time booking or plus7 transponder booking
    /// </summary>
    public class TroubleBookingCore : TransactionCore, ITroubleBookingCore
    {
        #region Private Static Fields

        private static readonly ILogger logger = LoggingFactory.CreateLogger<TroubleBookingCore>();

        #endregion Private Static Fields

        #region Private Fields

        private readonly ITroubleBookingDataAccessor troubleBookingDataAccessor;

        private readonly IAnalyseTimeBookingCore analyseTimeBookingCore;

        private readonly IExternalTimeBookingImportCore externalTimeBookingImportCore;

        private readonly Lazy<IErrorHistoryCore> lazyErrorHistoryCore;

        #endregion Private Fields

        #region Private Properties

        private IErrorHistoryCore ErrorHistoryCore => this.lazyErrorHistoryCore.Value;

        #endregion Private Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TroubleBookingCore"/> class.
        /// </summary>
        /// <param name="troubleBookingDataAccessor">
        /// The trouble booking data accessor.
        /// </param>
        /// <param name="externalTimeBookingImportCore">
        /// The external Time Booking Import Core.
        /// </param>
        /// <param name="lazyErrorHistoryCore">
        /// The lazy Error History Core.
        /// </param>
        public TroubleBookingCore(
            ITroubleBookingDataAccessor troubleBookingDataAccessor,
            IAnalyseTimeBookingCore analyseTimeBookingCore,
            IExternalTimeBookingImportCore externalTimeBookingImportCore,
            Lazy<IErrorHistoryCore> lazyErrorHistoryCore)
        {
            this.troubleBookingDataAccessor = troubleBookingDataAccessor;
            this.analyseTimeBookingCore = analyseTimeBookingCore;
            this.externalTimeBookingImportCore = externalTimeBookingImportCore;
            this.lazyErrorHistoryCore = lazyErrorHistoryCore;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Deletes all trouble bookings which are relevant by type and are stored in the trouble booking storage for retention and which are created before timestamp (this timestamp is included).
        /// </summary>
        /// <param name="type">
        /// The trouble booking type.
        /// </param>
        /// <param name="timestamp">
        /// The timestamp.
        /// </param>
        public async Task DeleteTroubleBookingsUntilTimestampAsync(TroubleBookingType type, DateTime timestamp, CancellationToken cancellationToken = default)
        {
            // The timestamp is inclusive: bookings created exactly at it are deleted as well.
            switch (type)
            {
                case TroubleBookingType.Plus6:
                    await this.troubleBookingDataAccessor.DeletePlus6TroubleBookingsUntilTimestampAsync(timestamp, cancellationToken);
                    break;

                case TroubleBookingType.Plus7:
                    await this.troubleBookingDataAccessor.DeletePlus7TroubleBookingsUntilTimestampAsync(timestamp, cancellationToken);
                    break;

                // Each trouble booking type has its own storage, so a new type needs its own case
                // here.
                default:
                    throw new NotSupportedException("unknown trouble booking type " + EnumUtils.GetNameOfValue(type));
            }
        }

        /// <summary>
        /// Creates the specified trouble plus6 bookings.
        /// </summary>
        /// <param name="troublePlus6Bookings">
        /// The trouble plus6 bookings.
        /// </param>
        /// <returns>
        /// Returns the created trouble plus6 bookings.
        /// </returns>
        public async Task<IEnumerable<TroublePlus6BookingDto>> CreateTroublePlus6BookingsAsync(
            IEnumerable<TroublePlus6BookingDto> troublePlus6Bookings,
            CancellationToken cancellationToken = default)
        {
            var createdTroubleBookings =
                await this.troubleBookingDataAccessor.CreateTroublePlus6BookingsAsync(
                    troublePlus6Bookings,
                    cancellationToken);

            // An error history entry is written for every call, even when zero bookings were
            // created. Its count is the number actually created, not the number requested.
            await this.CreateErrorEntriesInErrorHistoryAsync(
                SyncServiceType.Plus6,
                createdTroubleBookings.Count(),
                cancellationToken);

            return createdTroubleBookings;
        }

        /// <summary>
        /// Gets all trouble plus6 bookings.
        /// </summary>
        /// <returns></returns>
        public Task<IEnumerable<TroublePlus6BookingDto>> GetTroublePlus6BookingsAsync(CancellationToken cancellationToken = default)
        {
            return this.troubleBookingDataAccessor.GetTroublePlus6BookingsAsync(cancellationToken);
        }

        /// <summary>
        /// Gets the trouble plus6 booking specified by the trouble plus6 booking id.
        /// </summary>
        /// <param name="troublePlus6BookingId">The trouble plus6 booking id.</param>
        /// <returns></returns>
        public Task<TroublePlus6BookingDto> GetTroublePlus6BookingAsync(long troublePlus6BookingId, CancellationToken cancellationToken = default)
        {
            return this.troubleBookingDataAccessor.GetTroublePlus6BookingAsync(troublePlus6BookingId, cancellationToken);
        }

        /// <summary>
        /// Edits the trouble plus6 booking.
        /// </summary>
        /// <param name="troublePlus6BookingToEdit">The trouble plus6 booking to edit.</param>
        public Task<TroublePlus6BookingDto> EditTroublePlus6BookingAsync(EditPlus6TroubleBookingDto troublePlus6BookingToEdit, CancellationToken cancellationToken = default)
        {
            return this.troubleBookingDataAccessor.EditTroublePlus6BookingAsync(troublePlus6BookingToEdit, cancellationToken);
        }

        /// <summary>
        /// Deletes the trouble plus6 booking by the specified trouble plus6 booking id.
        /// </summary>
        /// <param name="troublePlus6BookingId">The trouble plus6 booking id to delete.</param>
        /// <returns></returns>
        public Task<TroublePlus6BookingDto> DeleteTroublePlus6BookingAsync(long troublePlus6BookingId, CancellationToken cancellationToken = default)
        {
            return this.troubleBookingDataAccessor.DeleteTroublePlus6BookingAsync(troublePlus6BookingId, cancellationToken);
        }

        /// <summary>
        /// Deletes the trouble plus6 bookings specified by the trouble plus6 booking ids.
        /// </summary>
        /// <param name="troublePlus6BookingIds">The trouble plus6 booking ids.</param>
        /// <returns></returns>
        public Task<IEnumerable<TroublePlus6BookingDto>> DeleteTroublePlus6BookingsAsync(
            IEnumerable<long> troublePlus6BookingIds,
            CancellationToken cancellationToken = default)
        {
            return this.troubleBookingDataAccessor.DeleteTroublePlus6BookingsAsync(troublePlus6BookingIds, cancellationToken);
        }

        /// <summary>
        /// Imports the end restores the an plus6 trouble booking specified by the trouble plus6 booking id.
        /// </summary>
        /// <param name="troublePlus6BookingId">The trouble plus6 booking id.</param>
        /// <returns>Returns a result which consists of the trouble plus6 booking, it's trouble type and a flag which indicates whether the import of the booking was successfull or not.</returns>
        public async Task<Plus6TroubleBookingImportResultDto> ImportPlus6TroubleBookingAgainAsync(
            long troublePlus6BookingId,
            CancellationToken cancellationToken = default)
        {
            var singlePlus6TroubleBooking =
                await this.GetTroublePlus6BookingAsync(troublePlus6BookingId, cancellationToken);

            // The single booking goes through the batch path, so it gets the same transaction,
            // trouble type update and delete rules. Single relies on one result per input booking.
            return (await this.ImportPlus6TroubleBookingsAgainAsync(
                        singlePlus6TroubleBooking.ToEnumerable(),
                        cancellationToken))
                        .Single();
        }

        /// <summary>
        /// Imports the end restores all plus6 trouble bookings.
        /// </summary>
        /// <returns>Returns a result for all trouble plus6 bookings which consists of the trouble plus6 booking, it's trouble type and a flag which indicates whether the import of each particular booking was successfull or not.</returns>
        public async Task<IEnumerable<Plus6TroubleBookingImportResultDto>> ImportAllPlus6TroubleBookingsAgainAsync(CancellationToken cancellationToken = default)
        {
            // All stored plus6 trouble bookings are retried as one batch inside a single
            // transaction.
            var allPlus6TroubleBookings = await this.GetTroublePlus6BookingsAsync(cancellationToken);
            return await this.ImportPlus6TroubleBookingsAgainAsync(allPlus6TroubleBookings, cancellationToken);
        }

        /// <summary>
        /// Creates the plus7 trouble booking specified by the plus7 trouble booking.
        /// </summary>
        /// <param name="plus7TroubleBooking">The plus7 trouble booking to create.</param>
        /// <returns></returns>
        public async Task<Plus7TroubleBookingDto> CreateTroublePlus7BookingAsync(Plus7TroubleBookingDto plus7TroubleBooking, CancellationToken cancellationToken = default)
        {
            if (plus7TroubleBooking == null)
            {
                throw new ArgumentNullException(nameof(plus7TroubleBooking));
            }

            // Returns null when the booking already exists, since it is then filtered out and
            // nothing is created.
            return (await this.CreateTroublePlus7BookingsAsync(plus7TroubleBooking.ToEnumerable(), cancellationToken))
                .SingleOrDefault();
        }

        /// <summary>
        /// Creates the plus7 trouble bookings specified by the plus7 trouble bookings.
        /// </summary>
        /// <param name="plus7TroubleBookings">The plus7 trouble bookings to create.</param>
        /// <returns></returns>
        public async Task<IEnumerable<Plus7TroubleBookingDto>> CreateTroublePlus7BookingsAsync(IEnumerable<Plus7TroubleBookingDto> plus7TroubleBookings, CancellationToken cancellationToken = default)
        {
            if (plus7TroubleBookings == null)
            {
                throw new ArgumentNullException(nameof(plus7TroubleBookings));
            }

            // Every booking is validated before any existence check or insert. One invalid booking
            // rejects the whole batch and nothing is stored.
            foreach (var plus7TroubleBooking in plus7TroubleBookings)
            {
                this.CheckPlus7TimeBooking(plus7TroubleBooking.Booking);
            }

            IList<Plus7TroubleBookingDto> relevantPlus7TroubleBookings = new List<Plus7TroubleBookingDto>();
            // The input is enumerated a second time here, so it must yield the same items again. A
            // booking that already exists in storage is skipped. Two equal bookings within the
            // same input both pass, because the check only looks at storage.
            foreach (var plus7TroubleBooking in plus7TroubleBookings)
            {
                if (!await this.troubleBookingDataAccessor.IsPlus7TroubleBookingExistingAsync(plus7TroubleBooking, cancellationToken))
                {
                    relevantPlus7TroubleBookings.Add(plus7TroubleBooking);
                }
            }

            // With every booking filtered out, an empty list is passed on to the data accessor.
            return await this.troubleBookingDataAccessor.CreateTroublePlus7BookingsAsync(relevantPlus7TroubleBookings, cancellationToken);
        }

        /// <summary>
        /// Gets all trouble plus7 bookings.
        /// </summary>
        /// <returns></returns>
        public Task<IEnumerable<Plus7TroubleBookingDto>> GetPlus7TroubleBookingsAsync(CancellationToken cancellationToken = default)
        {
            return this.troubleBookingDataAccessor.GetPlus7TroubleBookingsAsync(cancellationToken);
        }

        /// <summary>
        /// Gets the trouble plus7 booking specified by the plus7 trouble booking id.
        /// </summary>
        /// <param name="plus7TroubleBookingId">The plus7 trouble booking id.</param>
        /// <returns></returns>
        public Task<Plus7TroubleBookingDto> GetPlus7TroubleBookingAsync(long plus7TroubleBookingId, CancellationToken cancellationToken = default)
        {
            return this.troubleBookingDataAccessor.GetPlus7TroubleBookingAsync(plus7TroubleBookingId, cancellationToken);
        }

        /// <summary>
        /// Edits the trouble plus7 booking.
        /// </summary>
        /// <param name="plus7TroubleBookingToEdit">The trouble plus7 booking to edit.</param>
        /// <returns></returns>
        public async Task<Plus7TroubleBookingDto> EditPlus7TroubleBookingAsync(
            EditPlus7TroubleBookingDto plus7TroubleBookingToEdit,
            CancellationToken cancellationToken = default)
        {
            if (plus7TroubleBookingToEdit == null)
            {
                throw new ArgumentNullException(nameof(plus7TroubleBookingToEdit));
            }

            // Edits are validated with the same rules as creation, so an edit cannot store a
            // booking that creation would reject.
            this.CheckPlus7TimeBooking(plus7TroubleBookingToEdit.Booking);
            return await this.troubleBookingDataAccessor.EditPlus7TroubleBookingAsync(plus7TroubleBookingToEdit, cancellationToken);
        }

        /// <summary>
        /// Deletes the trouble plus7 booking specified by the plus7 trouble booking id.
        /// </summary>
        /// <param name="plus7TroubleBookingId">The plus7 trouble booking id to delete.</param>
        /// <returns></returns>
        public Task<Plus7TroubleBookingDto> DeletePlus7TroubleBookingAsync(
            long plus7TroubleBookingId,
            CancellationToken cancellationToken = default)
        {
            return this.troubleBookingDataAccessor.DeletePlus7TroubleBookingAsync(plus7TroubleBookingId, cancellationToken);
        }

        /// <summary>
        /// Deletes the trouble plus7 bookings specified by the plus7 trouble booking ids.
        /// </summary>
        /// <param name="plus7TroubleBookingIds">The plus7 trouble booking ids to delete.</param>
        /// <returns></returns>
        public Task<IEnumerable<Plus7TroubleBookingDto>> DeletePlus7TroubleBookingsAsync(
            IEnumerable<long> plus7TroubleBookingIds,
            CancellationToken cancellationToken = default)
        {
            return this.troubleBookingDataAccessor.DeletePlus7TroubleBookingsAsync(plus7TroubleBookingIds, cancellationToken);
        }

        /// <summary>
        /// Imports the end restores the an plus7 trouble booking specified by the trouble plus7 booking id.
        /// </summary>
        /// <param name="plus7TroubleBookingId">The trouble plus7 booking id.</param>
        /// <returns>Returns a result which consists of the trouble plus7 booking, it's trouble type and a flag which indicates whether the import of the booking was successfull or not.</returns>
        public async Task<Plus7TroubleBookingImportResultDto> ImportPlus7TroubleBookingAgainAsync(
            long plus7TroubleBookingId,
            CancellationToken cancellationToken = default)
        {
            var singlePlus7TroubleBooking =
                await this.GetPlus7TroubleBookingAsync(plus7TroubleBookingId, cancellationToken);

            // Single throws when the result list is not exactly one entry. This happens, for
            // example, when the analysed booking could not be matched and the loop skipped it.
            return (await this.ImportPlus7TroubleBookingsAgainAsync(
                        singlePlus7TroubleBooking.ToEnumerable(),
                        cancellationToken))
                        .Single();
        }

        /// <summary>
        /// Imports the end restores the all plus7 trouble bookings.
        /// </summary>
        /// <returns>Returns a result for all trouble plus7 bookings which consists of the trouble plus7 booking, it's trouble type and a flag which indicates whether the import of each particular booking was successfull or not.</returns>
        public async Task<IEnumerable<Plus7TroubleBookingImportResultDto>> ImportAllPlus7TroubleBookingsAgainAsync(CancellationToken cancellationToken = default)
        {
            // All stored plus7 trouble bookings are sent to analysis and import in one call.
            var allPlus7TroubleBookings =
                await this.GetPlus7TroubleBookingsAsync(cancellationToken);

            return await this.ImportPlus7TroubleBookingsAgainAsync(allPlus7TroubleBookings, cancellationToken);
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Imports the end restores the specified plus6 trouble bookings.
        /// </summary>
        /// <param name="plus6TroubleBookings">The plus6 trouble bookings.</param>
        /// <returns>Returns a result for all plus6 trouble bookings which consists of the trouble plus6 booking, it's trouble type and a flag which indicates whether the import of each particular booking was successfull or not.</returns>
        private async Task<IEnumerable<Plus6TroubleBookingImportResultDto>> ImportPlus6TroubleBookingsAgainAsync(
            IEnumerable<TroublePlus6BookingDto> plus6TroubleBookings,
            CancellationToken cancellationToken = default)
        {
            // A null batch fails before the transaction is opened. An empty batch analyses
            // nothing, deletes nothing and returns no results.
            CheckUtils.EnsureNotNull(plus6TroubleBookings);

            // All plus6 steps run in one ReadCommitted transaction. If analysis, import, a trouble
            // type update or the delete throws, the earlier stored changes of this batch are
            // rolled back with it.
            return await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(
                async () =>
                {
                    // The list is materialised once, so the analysis receives a fixed set of the
                    // booking instances that are later matched against.
                    var plus6TimeBookings = plus6TroubleBookings.Select(troubleBooking => troubleBooking.Booking).ToList();
                    var analysedPlus6TimeBookings = await this.analyseTimeBookingCore.AnalysePlus6TimeBookingsAsync(plus6TimeBookings, cancellationToken);
                    var analysedTroubleFreeTimeBookings = analysedPlus6TimeBookings
                                                            .Where(analysedBooking => analysedBooking.IsTroubleFree);

                    // Only trouble-free bookings go to the external import. The others are still
                    // reported below with their analysed trouble type.
                    if (analysedTroubleFreeTimeBookings.Any())
                    {
                        await this.externalTimeBookingImportCore.ImportAnalysedPlus6TimeBookingsAsync(analysedTroubleFreeTimeBookings, cancellationToken);
                    }

                    IList <Plus6TroubleBookingImportResultDto> resultForAllBookings = new List<Plus6TroubleBookingImportResultDto>();
                    foreach (var troublePlus6Booking in plus6TroubleBookings)
                    {
                        // Matching uses == on the booking, so each trouble booking must find
                        // exactly one analysed entry. Single throws if none or several match, for
                        // example when two trouble bookings share the same booking object.
                        var resultForCurrentBooking = new Plus6TroubleBookingImportResultDto
                                                          {
                                                              TroubleBooking = troublePlus6Booking,
                                                              TroubleType = analysedPlus6TimeBookings
                                                                            .Single(
                                                                                analysedPlus6TimeBooking =>
                                                                                analysedPlus6TimeBooking.Booking
                                                                                == troublePlus6Booking.Booking)
                                                                            .TroubleType
                                                          };
                        resultForAllBookings.Add(resultForCurrentBooking);

                        // here we need to update the analyse result in case that the booking cannot imported, due to the fact that the assigned trouble type may have changed
                        if (!resultForCurrentBooking.WasImportedSuccessfully)
                        {
                            // TroubleType is read with .Value, so a failed result must carry a
                            // trouble type. A trouble type is written back only when it differs
                            // from the stored one, which saves an update per unchanged failure.
                            if (resultForCurrentBooking.TroubleType.Value != troublePlus6Booking.TroubleType)
                            {
                                await this.troubleBookingDataAccessor.UpdateTroubleTypeOfPlus6TroubleBookingAsync(resultForCurrentBooking.TroubleBooking.Id, resultForCurrentBooking.TroubleType.Value, cancellationToken);

                                // update the requested plus6 trouble booking
                                resultForCurrentBooking.TroubleBooking.TroubleType = resultForCurrentBooking.TroubleType.Value;
                            }
                        }
                    }

                    // Only successfully imported bookings are removed. Failed ones stay stored
                    // with their current trouble type and can be retried later.
                    var importedTroublePlus6BookingIds = resultForAllBookings
                        .Where(result => result.WasImportedSuccessfully)
                        .Select(result => result.TroubleBooking.Id)
                        .ToList();

                    if (importedTroublePlus6BookingIds.Any())
                    {
                        await this.DeleteTroublePlus6BookingsAsync(importedTroublePlus6BookingIds, cancellationToken);
                    }

                    return resultForAllBookings;
                },
                nameof(this.ImportPlus6TroubleBookingsAgainAsync));
        }

        /// <summary>
        /// Checks if the booking is a valid Plus7 time booking.
        /// </summary>
        /// <param name="booking">The Plus7 time booking.</param>
        private void CheckPlus7TimeBooking(TMWebPlus7TimeBookingDto booking)
        {
            // A null booking and a booking without UID both end here, so callers get an
            // ArgumentNullException in either case.
            if (booking?.UID is null)
            {
                throw new ArgumentNullException("booking.UID");
            }

            var timeBookingType = booking.UID.TransponderType;
            switch (booking.UID.TransponderType)
            {
                // An RFID booking needs a transponder number. An NFC booking needs an
                // identification token, checked in the next case.
                case TMWebPlus7TransponderType.RFID:
                    if (!booking.UID.TransponderNumber.HasValue)
                    {
                        throw new Plus7TroubleBookingIsInvalidException("transponder type of uid is RFID, but transponder number is not set");
                    }

                    break;

                case TMWebPlus7TransponderType.NFC:
                    if (booking.UID.NfcIdentificationToken == null)
                    {
                        throw new Plus7TroubleBookingIsInvalidException("transponder type of uid is NFC, but nfc identification token is not set");
                    }

                    break;

                // Any other transponder type is rejected, so a newly added type must get its own
                // case here before it can be stored or edited.
                default:
                    throw new Plus7TroubleBookingIsInvalidException("unknown transponder type " + EnumUtils.GetNameOfValue(timeBookingType));
            }
        }

        /// <summary>
        /// Imports the end restores the specified plus7 trouble bookings.
        /// </summary>
        /// <param name="plus7TroubleBookings">The plus7 trouble bookings.</param>
        /// <returns>Returns a result for all plus7 trouble bookings which consists of the trouble plus7 booking, it's trouble type and a flag which indicates whether the import of each particular booking was successfull or not.</returns>
        private async Task<IEnumerable<Plus7TroubleBookingImportResultDto>> ImportPlus7TroubleBookingsAgainAsync(
            IEnumerable<Plus7TroubleBookingDto> plus7TroubleBookings,
            CancellationToken cancellationToken = default)
        {
            // A null batch fails before any analysis or import is started.
            CheckUtils.EnsureNotNull(plus7TroubleBookings);
            // The list is materialised once, so the analysis receives exactly the booking
            // instances that the lookup below compares by reference.
            var plus7TimeBookings = plus7TroubleBookings.Select(troubleBooking => troubleBooking.Booking).ToList();

            var analysedTimeBookings =
                await this.analyseTimeBookingCore.AnalysePlus7TimeBookingsAsync(plus7TimeBookings, cancellationToken);

            var importTimeBookingResults =
                await this.externalTimeBookingImportCore.ImportAnalysedPlus7TimeBookingsAsync(analysedTimeBookings, cancellationToken);

            IList<Plus7TroubleBookingImportResultDto> importResults = new List<Plus7TroubleBookingImportResultDto>();
            foreach (var plus7TroubleBooking in plus7TroubleBookings)
            {
                var plus7TimeBooking = plus7TroubleBooking.Booking;
                // The analysed entry is found by reference, so the analysis must hand back the
                // same booking instances it was given. A trouble booking without a match gets no
                // result and is neither updated nor deleted.
                var analysedPlus7TimeBooking =
                    analysedTimeBookings.FirstOrDefault(x => ReferenceEquals(x.Booking, plus7TimeBooking));

                if (analysedPlus7TimeBooking is null)
                {
                    logger.Warn("cannot find analysed plus7 time booking for plus7 time booking");
                    continue;
                }

                // SingleOrDefault throws if two import results point to the same analysed booking.
                // When none does, the null result fails on the next line.
                var importedIntoExternalSystemResult =
                    importTimeBookingResults.SingleOrDefault(
                        x => x.AnalysedPlus7TimeBooking == analysedPlus7TimeBooking);

                var importResult = new Plus7TroubleBookingImportResultDto
                {
                    TroubleBooking = plus7TroubleBooking,
                    TroubleType = importedIntoExternalSystemResult.TroubleType
                };

                // here we need to update the analyse result in case that the booking cannot imported, due to the fact that the assigned trouble type may have changed
                if (!importResult.WasImportedSuccessfully)
                {
                    // As for plus6, the stored trouble type is rewritten only for a failed import
                    // whose type changed. The returned trouble booking keeps its old TroubleType
                    // value.
                    if (importResult.TroubleType.Value != plus7TroubleBooking.TroubleType)
                    {
                        await this.troubleBookingDataAccessor.UpdateTroubleTypeOfPlus7TroubleBookingAsync(plus7TroubleBooking.Id, importResult.TroubleType.Value, cancellationToken);
                    }
                }

                importResults.Add(importResult);
            }

            // Deletion comes after all results are built, so a failed import never removes its
            // trouble booking.
            var importedTroublePlus7BookingIds = importResults
                                                    .Where(result => result.WasImportedSuccessfully)
                                                    .Select(result => result.TroubleBooking.Id)
                                                    .ToList();

            if (importedTroublePlus7BookingIds.Any())
            {
                await this.DeletePlus7TroubleBookingsAsync(importedTroublePlus7BookingIds, cancellationToken);
            }

            return importResults;
        }

        /// <summary>
        /// Create Error Entries in Error History
        /// </summary>
        /// <param name="syncServiceType">Sync Service Type</param>
        /// <param name="amountOfNonImportableTimeBookings">Amount of Non Importable Time Bookings</param>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <returns>Task</returns>
        private async Task CreateErrorEntriesInErrorHistoryAsync(SyncServiceType syncServiceType, int amountOfNonImportableTimeBookings, CancellationToken cancellationToken = default)
        {
            // The error history core is resolved lazily, so it is only built on the first error
            // entry.
            var errorHistoryCore = this.ErrorHistoryCore;

            var errorEntry =
                new TimeBookingsCouldNotBeImportedErrorEntryDto
                {
                    Timestamp = DateTime.Now,
                    SyncServiceType = syncServiceType,
                    AmountOfNonImportableTimeBookings = amountOfNonImportableTimeBookings
                };

            await errorHistoryCore.CreateTimeBookingsCouldNotBeImportedErrorEntryAsync(
                errorEntry,
                cancellationToken);
        }

        #endregion Private Methods
    }
}
