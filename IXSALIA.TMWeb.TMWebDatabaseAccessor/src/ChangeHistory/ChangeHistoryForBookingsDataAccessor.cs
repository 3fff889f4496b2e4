/*
 * Records and reads change-history entries for time bookings through the Entity Framework context
 * held by the base accessor. Reading passes the time-frame and creator filter to the inherited
 * FilterChangeEntriesAsync over the extended time-booking entries and casts each result to the
 * time-booking DTO. Creating validates the DTO, stores the old and new bookings as separate
 * history rows, links them to a new change entry and saves all of them in one call. When that save
 * fails, the added rows are detached, the context is saved again, and the cause is narrowed to a
 * missing user or a missing staff member before the original error is rethrown.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Booking;
using IXSALIA.TMWeb.TMWebEntityModel.Utils;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebException.User;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.ChangeHistory
{
    public class ChangeHistoryForBookingsDataAccessor : ChangeHistoryDataAccessor, IChangeHistoryForBookingsDataAccessor
    {
        public ChangeHistoryForBookingsDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Returns the time-booking change entry with this id, or null; throws if several rows
        /// share the id.
        /// </summary>
        protected override ChangeEntry GetChangeEntry(long id)
        {
            return Entities.ChangeEntriesForTimeBooking
                 .SingleOrDefault(x => x.Id == id);
        }

        public async Task<IEnumerable<ChangeHistoryEntryForTimeBookingDto>> GetChangeEntriesForTimeBookingsAsync(
            ITimeFrame interval = null,
             long entryCreator = 0,
             CancellationToken cancellationToken = default)
        {
            // Cast throws InvalidCastException on any result that is not a time-booking DTO;
            // ToList materializes the list.
            return (await this.FilterChangeEntriesAsync(
                Entities.ExtendedChangeEntriesForTimeBookings,
                interval,
                entryCreator,
                cancellationToken))
                    .Cast<ChangeHistoryEntryForTimeBookingDto>().ToList();
        }

        public async Task<ChangeHistoryEntryForTimeBookingDto> CreateChangeHistoryEntryForTimeBookingAsync(
             ChangeHistoryEntryForTimeBookingDto entryToCreate,
             CancellationToken cancellationToken = default)
        {
            if (entryToCreate == null)
            {
                throw new ArgumentNullException("entryToCreate");
            }
            if (entryToCreate.Who == null)
            {
                throw new ArgumentNullException("entryToCreate.Who");
            }
            // Each present booking needs its Staff, because the failure path reads Staff.Id to
            // check that the staff member exists.
            if (entryToCreate.OldTimeBooking != null && entryToCreate.OldTimeBooking.Staff == null)
            {
                throw new ArgumentNullException("entryToCreate.OldTimeBooking.Staff");
            }
            if (entryToCreate.NewTimeBooking != null && entryToCreate.NewTimeBooking.Staff == null)
            {
                throw new ArgumentNullException("entryToCreate.NewTimeBooking.Staff");
            }

            TimeBookingForChangeHistory addedOldTimeBooking = null;
            TimeBookingForChangeHistory addedNewTimeBooking = null;

            // A null old or new booking leaves the matching link on the change entry null.
            if (entryToCreate.OldTimeBooking != null)
            {
                addedOldTimeBooking = Entities.TimeBookingsForChangeHistory.Add(
                    new TimeBookingForChangeHistory(entryToCreate.OldTimeBooking));
            }
            if (entryToCreate.NewTimeBooking != null)
            {
                addedNewTimeBooking = Entities.TimeBookingsForChangeHistory.Add(
                    new TimeBookingForChangeHistory(entryToCreate.NewTimeBooking));
            }

            var changeEntryForTimeBookingsToAdd = ChangeEntry.FromDto<ChangeEntryForTimeBooking>(entryToCreate);
            var addedChangeEntryForTimeBookings = Entities.ChangeEntriesForTimeBooking
                .Add(changeEntryForTimeBookingsToAdd);
            // The DTO change type is converted to the entity's change type.
            addedChangeEntryForTimeBookings.ChangeType = ChangeTypeConverter.ConvertToChangeType(entryToCreate.ChangeType);
            addedChangeEntryForTimeBookings.OldTimeBooking = addedOldTimeBooking;
            addedChangeEntryForTimeBookings.NewTimeBooking = addedNewTimeBooking;

            try
            {
                // One save inserts the booking snapshots and the entry together.
                await Entities.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                // Rollback
                if (addedOldTimeBooking != null)
                {
                    // Removing entities still in the Added state detaches them, so the next save
                    // does not retry these inserts.
                    Entities.TimeBookingsForChangeHistory.Remove(addedOldTimeBooking);
                }
                if (addedNewTimeBooking != null)
                {
                    Entities.TimeBookingsForChangeHistory.Remove(addedNewTimeBooking);
                }
                Entities.ChangeEntriesForTimeBooking.Remove(changeEntryForTimeBookingsToAdd);
                await Entities.SaveChangesAsync(cancellationToken);
                // Unlike the user check for absence causes, these checks use the caller's token,
                // so a cancelled token can stop them before the cause is found.
                if (!await Entities.IsUserExistingAsync(entryToCreate.Who.Id, cancellationToken))
                {
                    throw new UserNotFoundException(entryToCreate.Who.Id);
                }
                // The checks run in order: the user first, then the old booking's staff, then the
                // new booking's staff; the first failure wins.
                if (entryToCreate.OldTimeBooking != null && !await Entities.IsStaffExistingAsync(entryToCreate.OldTimeBooking.Staff.Id, cancellationToken))
                {
                    throw new StaffNotFoundException(entryToCreate.OldTimeBooking.Staff.Id);
                }
                if (entryToCreate.NewTimeBooking != null && !await Entities.IsStaffExistingAsync(entryToCreate.NewTimeBooking.Staff.Id, cancellationToken))
                {
                    throw new StaffNotFoundException(entryToCreate.NewTimeBooking.Staff.Id);
                }
                // Rethrows the original save exception when the user and all referenced staff
                // exist.
                throw;
            }

            return addedChangeEntryForTimeBookings.ToDto();
        }
    }
}
