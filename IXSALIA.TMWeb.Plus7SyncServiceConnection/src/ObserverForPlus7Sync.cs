/*
 * Turns staff change events into known-staff messages for connected Plus7 sync clients, sent
 * through the websocket handler. OnNext drops null events and events that arrive while no client
 * is connected. Otherwise it puts the work on a queue shared by all instances, so the handling
 * runs through that queue and not inside OnNext. HandleChangedStaffAsync then filters out changes
 * that do not matter for the sync, picks the change type, converts the staff records with
 * ConvertToKnownStaffSyncDto and sends one KnownStaffChangedPlus7MessageDto per event.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.Concurrency.Queuing;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.Plus7.Model.Dto.Staff;
using IXSALIA.Plus7.Model.Message;
using IXSALIA.Plus7.Model.Message.ToTerminal;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Staff;


namespace IXSALIA.TMWeb.Plus7SyncServiceConnection
{
    public class ObserverForPlus7Sync : IObserver<StaffChangedEvent>
    {
        #region fields

        private static readonly ILogger logger = LoggingFactory.CreateLogger<ObserverForPlus7Sync>();
        /// <summary>
        /// Static, so every instance of this observer enqueues onto this single queue.
        /// </summary>
        private static readonly IEq3TaskQueue taskQueue = Eq3TaskQueue.Create<ObserverForPlus7Sync>(1);

        private readonly IPlus7WebsocketCommunicationHandler plus7WebsocketCommunicationHandler;

        #endregion


        #region constructors

        public ObserverForPlus7Sync(
            IPlus7WebsocketCommunicationHandler plus7WebsocketCommunicationHandler)
        {
            this.plus7WebsocketCommunicationHandler = plus7WebsocketCommunicationHandler;
        }

        #endregion


        #region methods

        #region {interface IObserver<StaffChangedEvent>}

        void IObserver<StaffChangedEvent>.OnCompleted()
        {
        }

        void IObserver<StaffChangedEvent>.OnError(Exception error)
        {
        }

        void IObserver<StaffChangedEvent>.OnNext(StaffChangedEvent value)
        {
            if (value == null) {
                return;
            }

            // An event that arrives while no client is connected is dropped, not kept for later,
            // so a client that connects afterwards never gets it through this observer.
            if (!plus7WebsocketCommunicationHandler.IsAnyClientConnected()) {
                return;
            }

            // The lambda captures the event's change type, new staff and old staff at enqueue
            // time; CancellationToken.None means nothing here cancels the queued work.
            taskQueue.Enqueue(() => HandleChangedStaffAsync(
                    value.ChangedEvent,
                    value.Dto,
                    value.OldDto),
                "send events for changed known staff to plus7 sync",
                CancellationToken.None);
        }

        #endregion

        /// <summary>
        /// Builds and sends one message for a single change; throws NotSupportedException for an
        /// event type outside the four handled ones, and lets a failing send propagate to the
        /// queue.
        /// </summary>
        private async Task HandleChangedStaffAsync(
            ChangedEventType changedEvent,
            StaffDto staff,
            StaffDto oldStaff)
        {
            CheckUtils.EnsureNotNull(staff);

            // Continues if the new staff is relevant, the old staff was relevant, or the event is
            // a delete. E.g. an edit of an inactive staff without tokens, whose old version was
            // also inactive, is skipped, while an active staff losing its last token still passes
            // because the old version was relevant.
            if (!StaffForPlus7SyncUtils.IsRelevant(staff) &&
                !(oldStaff != null && StaffForPlus7SyncUtils.IsRelevant(oldStaff)) &&
                changedEvent != ChangedEventType.Deleted) {
                return;
            }

            ChangeType changeType;
            KnownStaffSyncDto knownStaff;
            KnownStaffSyncDto oldKnownStaff = null;

            switch (changedEvent) {
                // An added staff maps to Added and carries no old staff.
                case ChangedEventType.Added:
                    changeType = ChangeType.Added;
                    knownStaff = ConvertToKnownStaffSyncDto(staff);
                    break;

                // An edit goes out only when a field the terminal sees has changed, and it carries
                // both the new and the previous version.
                case ChangedEventType.Edited:
                    if (oldStaff == null) {
                        logger.Warn("ignore event for edited staff, because old staff is not set");
                        return;
                    }

                    if (!IsStaffEditRelevantForPlus7Sync(staff, oldStaff)) {
                        // nothing relevant has changed, e.g. the coding and cost unit
                        return;
                    }

                    changeType = ChangeType.Edited;
                    knownStaff = ConvertToKnownStaffSyncDto(staff);
                    oldKnownStaff = ConvertToKnownStaffSyncDto(oldStaff);
                    break;

                case ChangedEventType.Deleted:
                // A delete and a deactivation both become Deleted, built from the staff as
                // given in the event.
                case ChangedEventType.Deactivated:
                    changeType = ChangeType.Deleted;
                    knownStaff = ConvertToKnownStaffSyncDto(staff);
                    break;

                default:
                    throw new NotSupportedException($"not implemented for {changedEvent}");
            }

            var plus7MessageDto = new KnownStaffChangedPlus7MessageDto {
                ChangeType = changeType,
                KnownStaff = knownStaff,
                OldKnownStaff = oldKnownStaff
            };

            await plus7WebsocketCommunicationHandler
                .SendPlus7MessageAsync(plus7MessageDto, CancellationToken.None)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Copies only the fields the sync message needs; the NFC token bytes become a hex string,
        /// or stay null when absent, while the other token is passed through unchanged.
        /// </summary>
        private KnownStaffSyncDto ConvertToKnownStaffSyncDto(StaffDto staffDto)
        {
            CheckUtils.EnsureNotNull(staffDto);

            var knownStaffSyncDto = new KnownStaffSyncDto {
                Id = staffDto.Id,
                StaffNumber = staffDto.StaffNumber,
                Surname = staffDto.Surname,
                Forename = staffDto.Forename,
                NfcIdentificationToken = staffDto.NfcIdentificationToken?.ToHexString(),
                RfidIdentificationToken = staffDto.IdentificationToken
            };

            return knownStaffSyncDto;
        }

        /// <summary>
        /// Returns true when the staff number, forename, surname or either token differs; all other
        /// fields are ignored.
        /// </summary>
        private bool IsStaffEditRelevantForPlus7Sync(StaffDto staff, StaffDto oldStaff)
        {
            CheckUtils.EnsureNotNull(staff, oldStaff);

            if (staff.StaffNumber == oldStaff.StaffNumber &&
                staff.Forename == oldStaff.Forename &&
                staff.Surname == oldStaff.Surname &&
                staff.IdentificationToken == oldStaff.IdentificationToken &&
                AreNfcIdentificationTokenEqual(staff.NfcIdentificationToken, oldStaff.NfcIdentificationToken)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Two nulls count as equal and a single null as unequal; otherwise the arrays are compared
        /// byte by byte, so two separate arrays with the same contents match where == would compare
        /// only references.
        /// </summary>
        private bool AreNfcIdentificationTokenEqual(byte[] firstNfcIdentificationToken, byte[] secondNfcIdentificationToken)
        {
            if ((firstNfcIdentificationToken == null) && (secondNfcIdentificationToken == null)) {
                return true;
            }
            if ((firstNfcIdentificationToken == null) && (secondNfcIdentificationToken != null)) {
                return false;
            }
            if ((firstNfcIdentificationToken != null) && (secondNfcIdentificationToken == null)) {
                return false;
            }

            return firstNfcIdentificationToken.SequenceEqual(secondNfcIdentificationToken);
        }

        #endregion
    }
}
