/*
 * Handles messages received from Plus7 sync clients, dispatching on the opcode to one of three
 * handlers. Time bookings are converted, analysed and imported, and failed imports are stored as
 * trouble bookings. The terminal then gets one acknowledgement that lists every booking as
 * processed or not. A staff info request is answered by resolving the UID to a staff id and, when
 * one is found, attaching the staff info. A change in the count of used premium terminals is
 * passed to the restriction holder synchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.Plus7.Model;
using IXSALIA.Plus7.Model.Dto.StaffInfo;
using IXSALIA.Plus7.Model.Dto.TimeBooking;
using IXSALIA.Plus7.Model.Message.ToBackend;
using IXSALIA.Plus7.Model.Message.ToTerminal;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.Conversion;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.SyncDataProvision;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebTransaction;

using TroubleBookingPlus7 = IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;


namespace IXSALIA.TMWeb.Plus7SyncServiceConnection
{
    public class Plus7MessageProcessor : TransactionCore
    {
        #region fields

        private static readonly ILogger logger = LoggingFactory.CreateLogger<Plus7MessageProcessor>();

        private readonly IExternalTimeBookingImportCore externalTimeBookingImportCore;
        private readonly ITroubleBookingCore troubleBookingCore;
        private readonly IAnalyseTimeBookingCore analyseTimeBookingCore;
        private readonly IPlus7WebsocketCommunicationHandler plus7WebsocketCommunicationHandler;
        private readonly IPlus7SyncDataProvider plus7SyncDataProvider;
        private readonly IRestrictionCore restrictionCore;

        #endregion


        #region constructors

        public Plus7MessageProcessor(
            IExternalTimeBookingImportCore externalTimeBookingImportCore,
            ITroubleBookingCore troubleBookingCore,
            IAnalyseTimeBookingCore analyseTimeBookingCore,
            IPlus7WebsocketCommunicationHandler plus7WebsocketCommunicationHandler,
            IPlus7SyncDataProvider plus7SyncDataProvider,
            IRestrictionCore restrictionCore)
        {
            this.externalTimeBookingImportCore = externalTimeBookingImportCore;
            this.troubleBookingCore = troubleBookingCore;
            this.analyseTimeBookingCore = analyseTimeBookingCore;
            this.plus7WebsocketCommunicationHandler = plus7WebsocketCommunicationHandler;
            this.plus7SyncDataProvider = plus7SyncDataProvider;
            this.restrictionCore = restrictionCore;
        }

        #endregion


        #region methods

        /// <summary>
        /// Throws ArgumentNullException for a null message and NotSupportedException for any other
        /// opcode. Each cast assumes the message object's type matches its opcode; a mismatch
        /// throws InvalidCastException.
        /// </summary>
        public Task ProcessReceivedPlus7MessageAsync(
            Plus7MessageDto plus7Message,
            CancellationToken cancellationToken)
        {
            if (plus7Message == null) {
                throw new ArgumentNullException(nameof(plus7Message));
            }

            switch (plus7Message.Opcode) {
                case Plus7MessageType.SendTimeBookingsToBackend:
                    return ProcessSendTimeBookingsToBackendPlus7MessageAsync((SendTimeBookingsToBackendPlus7MessageDto)plus7Message, cancellationToken);
                case Plus7MessageType.RequestStaffInfoDataToBackend:
                    return ProcessRequestStaffInfoDataToBackendPlus7MessageAsync((RequestStaffInfoDataToBackendPlus7MessageDto)plus7Message, cancellationToken);
                case Plus7MessageType.UsedPremiumTerminalAmountChanged:
                    ProcessUsedPremiumTerminalAmountChangedPlus7Message((UsedPremiumTerminalAmountChangedPlus7MessageDto)plus7Message);
                    return Task.CompletedTask;
            }

            throw new NotSupportedException($"cannot process received plus7 message with opcode {plus7Message.Opcode.GetNameOfValue()}");
        }

        /// <summary>
        /// Exceptions from conversion, analysis or import propagate to the caller, and then no
        /// acknowledgement is sent; only failures in trouble booking creation and in the ack send
        /// are caught and logged.
        /// </summary>
        private async Task ProcessSendTimeBookingsToBackendPlus7MessageAsync(
            SendTimeBookingsToBackendPlus7MessageDto sendTimeBookingsToBackendMessage,
            CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(sendTimeBookingsToBackendMessage);

            var timeBookings = sendTimeBookingsToBackendMessage.TimeBookings;

            logger.Info($"received {timeBookings.Count()} time booking(s) from plus7 (id = {sendTimeBookingsToBackendMessage.ReceiverManagedTerminalId})");

            var tmWebTimeBookings = timeBookings.ToTMWebPlus7TimeBookingDtos();

            var analysedTimeBookings = await analyseTimeBookingCore
                .AnalysePlus7TimeBookingsAsync(tmWebTimeBookings, cancellationToken)
                .ConfigureAwait(false);

            var importResults = await externalTimeBookingImportCore
                .ImportAnalysedPlus7TimeBookingsAsync(analysedTimeBookings, cancellationToken)
                .ConfigureAwait(false);

            var internalIdsOnTerminalOfProcessedTimeBookings = new List<long>();
            var internalIdsOnTerminalOfNotProcessedTimeBookings = new List<long>();

            foreach (var importResult in importResults) {
                // Value throws InvalidOperationException if an imported booking has no terminal
                // id, which aborts the whole batch before any ack is sent.
                long internalIdOnTerminal = importResult.AnalysedPlus7TimeBooking.Booking.InternalIdOnTerminal.Value;

                // A failed import still counts as processed once its trouble booking is stored;
                // only a failure to store that trouble booking marks the id as not processed. E.g.
                // results A ok, B failed and stored, C failed and storing throws give processed
                // [A, B] and not processed [C].
                if (!importResult.WasSuccessful) {
                    // Transferred is local time from DateTime.Now; TroubleType.Value throws
                    // InvalidOperationException if a failed result carries no trouble type.
                    var plus7TroubleBooking = new TroubleBookingPlus7.Plus7TroubleBookingDto {
                        Transferred = DateTime.Now,
                        TroubleType = importResult.TroubleType.Value,
                        Booking = importResult.AnalysedPlus7TimeBooking.Booking
                    };

                    try {
                        await troubleBookingCore
                            .CreateTroublePlus7BookingAsync(plus7TroubleBooking, cancellationToken)
                            .ConfigureAwait(false);
                    } catch (Exception exception) {
                        logger.Error("cannot create trouble booking for plus7", exception);
                        internalIdsOnTerminalOfNotProcessedTimeBookings.Add(internalIdOnTerminal);
                        // continue skips the add below, so the id is not also listed as processed.
                        continue;
                    }
                }

                internalIdsOnTerminalOfProcessedTimeBookings.Add(internalIdOnTerminal);
            }

            // An ack failure is only logged, so the method completes normally even though the
            // terminal got no reply.
            try {
                await SendTimeBookingsWereProcessedPlus7MessagesAsync(
                        internalIdsOnTerminalOfProcessedTimeBookings,
                        internalIdsOnTerminalOfNotProcessedTimeBookings,
                        sendTimeBookingsToBackendMessage.ReceiverManagedTerminalId,
                        cancellationToken)
                    .ConfigureAwait(false);
            } catch (Exception exception) {
                logger.Error("cannot send time booking for processing result of plus7 time bookings", exception);
            }
        }

        /// <summary>
        /// Builds one TimeBookingsWereProcessedPlus7MessageDto with the processed ids first,
        /// flagged successful, then the not processed ids, flagged unsuccessful. An empty batch
        /// still sends a message, with an empty Results array.
        /// </summary>
        private Task SendTimeBookingsWereProcessedPlus7MessagesAsync(
            IEnumerable<long> internalIdsOnTerminalOfProcessedTimeBookings,
            IEnumerable<long> internalIdsOnTerminalOfNotProcessedTimeBookings,
            long receiverManagedTerminalId,
            CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(internalIdsOnTerminalOfProcessedTimeBookings, internalIdsOnTerminalOfNotProcessedTimeBookings);

            logger.Info($"send ack for processed time booking(s) to plus7 (id = {receiverManagedTerminalId}, successful = {internalIdsOnTerminalOfProcessedTimeBookings.Count()}, failed = {internalIdsOnTerminalOfNotProcessedTimeBookings.Count()})");

            // always send ack, regardless the results
            var processingResults = internalIdsOnTerminalOfProcessedTimeBookings
                .Select(id => new TimeBookingProcessingResultDto {
                    TimeBookingId = id,
                    WasSuccessful = true
                })
                .Concat(internalIdsOnTerminalOfNotProcessedTimeBookings
                    .Select(id => new TimeBookingProcessingResultDto {
                        TimeBookingId = id,
                        WasSuccessful = false
                    }))
                .ToArray();
            Plus7MessageDto plus7Message = new TimeBookingsWereProcessedPlus7MessageDto {
                Results = processingResults,
                ReceiverManagedTerminalId = receiverManagedTerminalId
            };

            return plus7WebsocketCommunicationHandler.SendPlus7MessageAsync(plus7Message, cancellationToken);
        }

        /// <summary>
        /// Sends exactly one response when the lookups succeed, copying the request's TransactionId
        /// and terminal id into it. Exceptions from the staff lookup or the info fetch propagate,
        /// and then no response is sent.
        /// </summary>
        private async Task ProcessRequestStaffInfoDataToBackendPlus7MessageAsync(
            RequestStaffInfoDataToBackendPlus7MessageDto requestStaffInfoDataMessage,
            CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(requestStaffInfoDataMessage);

            // The terminal's UID is converted to the TMWeb form before the staff lookup.
            var tmWebUid = requestStaffInfoDataMessage.UID.ToTMWebUidDto();
            var staffIdForUid = await analyseTimeBookingCore
                .GetStaffIdForUidAsync(tmWebUid, cancellationToken)
                .ConfigureAwait(false);

            // ResultType follows IsValid; when the staff is not identified, StaffInfo is left
            // unset.
            var response = new SendStaffInfoDataPlus7MessageDto {
                TransactionId = requestStaffInfoDataMessage.TransactionId,
                ResultType = staffIdForUid.IsValid
                        ? SendStaffInfoResultType.Successful
                        : SendStaffInfoResultType.StaffNotIdentified,
                ReceiverManagedTerminalId = requestStaffInfoDataMessage.ReceiverManagedTerminalId
            };

            if (staffIdForUid.IsValid) {
                // StaffId.Value relies on a valid result always carrying a staff id.
                long staffId = staffIdForUid.StaffId.Value;

                response.StaffInfo = await plus7SyncDataProvider
                    .GetStaffInfoAsync(staffId, cancellationToken)
                    .ConfigureAwait(false);
            }

            await plus7WebsocketCommunicationHandler
                .SendPlus7MessageAsync(response, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Stores the reported number of used premium terminals in the restriction holder; it runs
        /// synchronously, which is why the dispatcher returns Task.CompletedTask for it.
        /// </summary>
        private void ProcessUsedPremiumTerminalAmountChangedPlus7Message(
            UsedPremiumTerminalAmountChangedPlus7MessageDto usedPremiumTerminalAmountChangedPlus7Message)
        {
            CheckUtils.EnsureNotNull(usedPremiumTerminalAmountChangedPlus7Message);

            restrictionCore.Plus7PremiumRestrictionHolder.SetPremiumTerminalAmount(usedPremiumTerminalAmountChangedPlus7Message.UsedPremiumTerminals);
        }

        #endregion
    }
}
