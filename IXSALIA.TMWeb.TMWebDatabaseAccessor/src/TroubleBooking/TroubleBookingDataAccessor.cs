/*
 * Stores, reads, edits and deletes two parallel kinds of trouble booking, Plus6 and Plus7, through
 * the Entity Framework context held by the base class. DTOs become entities through entity
 * constructors and become DTOs again through ToDto, so callers never handle entities. Each write
 * that gets past its argument checks ends with one SaveChangesAsync on the shared context, so
 * anything else already staged on that context is saved with it. Single-record lookups go through
 * a private helper per kind, which throws that kind's not-found exception and turns tracking off
 * only for read-only calls. The Plus7 side also offers a content-based check for whether a booking
 * is already stored.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebEntityModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.TroubleBooking
{
    /// <summary>
    /// Every method uses the one context passed to the constructor, so an instance shares that
    /// context's change tracker and unit of work across calls.
    /// </summary>
    public class TroubleBookingDataAccessor : BaseDataAccessor, ITroubleBookingDataAccessor
    {
        #region Constructors

        public TroubleBookingDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        #endregion

        #region ITroubleBookingDataAccessor implementation

        #region Plus6

        public async Task<IEnumerable<TroublePlus6BookingDto>> CreateTroublePlus6BookingsAsync(IEnumerable<TroublePlus6BookingDto> troublePlus6Bookings, CancellationToken cancellationToken = default)
        {
            #region check parameters

            CheckUtils.EnsureNotNull(troublePlus6Bookings);

            #endregion

            // The list is materialised so the same entity instances are both added and later
            // mapped back; after saving, Entity Framework writes store-generated keys into them,
            // so the returned DTOs carry those values.
            var entitiesToCreate = troublePlus6Bookings.Select(dto => new TroublePlus6Booking(dto)).ToList();
            Entities.TroublePlus6Bookings.AddRange(entitiesToCreate);
            await Entities.SaveChangesAsync(cancellationToken);

            return entitiesToCreate.Select(entity => entity.ToDto()).ToList();
        }

        public async Task<IEnumerable<TroublePlus6BookingDto>> GetTroublePlus6BookingsAsync(CancellationToken cancellationToken = default)
        {
            // Rows are loaded without tracking, since the result is only mapped to DTOs and never
            // saved back.
            return (await Entities.TroublePlus6Bookings.AsNoTracking().ToListAsync(cancellationToken)).Select(entity => entity.ToDto()).ToList();
        }

        public async Task<TroublePlus6BookingDto> GetTroublePlus6BookingAsync(long troublePlus6BookingId, CancellationToken cancellationToken = default)
        {
            // Throws Plus6TroubleBookingNotFoundException when no row has this id, rather than
            // returning null.
            return (await GetTroublePlus6BookingEntityAsync(troublePlus6BookingId, asNoTracking: true, cancellationToken)).ToDto();
        }

        public async Task<TroublePlus6BookingDto> EditTroublePlus6BookingAsync(EditPlus6TroubleBookingDto troublePlus6BookingToEdit, CancellationToken cancellationToken = default)
        {
            #region check parameters

            CheckUtils.EnsureNotNull(troublePlus6BookingToEdit);

            #endregion

            // The entity must be tracked here: changes applied by ImportEditPlus6TroubleBookingDto
            // are only detected and written by SaveChangesAsync on a tracked entity.
            var entity = await GetTroublePlus6BookingEntityAsync(troublePlus6BookingToEdit.Id, asNoTracking: false, cancellationToken);
            entity.ImportEditPlus6TroubleBookingDto(troublePlus6BookingToEdit);
            await Entities.SaveChangesAsync(cancellationToken);

            return entity.ToDto();
        }

        public async Task<TroublePlus6BookingDto> DeleteTroublePlus6BookingAsync(long troublePlus6BookingId, CancellationToken cancellationToken = default)
        {
            #region check parameters

            CheckUtils.EnsureNotNull(troublePlus6BookingId);

            #endregion

            var entityToDelete = await GetTroublePlus6BookingEntityAsync(troublePlus6BookingId, asNoTracking: false, cancellationToken);
            // The DTO is built before Remove and save, so the caller gets the row's values as they
            // were just before deletion.
            var result = entityToDelete.ToDto();

            Entities.TroublePlus6Bookings.Remove(entityToDelete);
            await Entities.SaveChangesAsync(cancellationToken);

            return result;
        }

        public async Task<IEnumerable<TroublePlus6BookingDto>> DeleteTroublePlus6BookingsAsync(IEnumerable<long> troublePlus6BookingIds, CancellationToken cancellationToken = default)
        {
            #region check parameters

            CheckUtils.EnsureNotNull(troublePlus6BookingIds);

            #endregion

            // An empty id list returns at once, without querying or saving.
            if (troublePlus6BookingIds.Empty())
            {
                return Enumerable.Empty<TroublePlus6BookingDto>();
            }

            // Ids that match no row are skipped without error, and a duplicated id still matches
            // its row once; for ids 1, 2, 2 and 99 with rows 1 and 2 stored, two DTOs come back.
            var troubles = Entities.TroublePlus6Bookings.Where(troublePlus6BookingEntity => troublePlus6BookingIds.Contains(troublePlus6BookingEntity.Id)).ToList();
            var result = troubles.Select(troublePlus6BookingEntity => troublePlus6BookingEntity.ToDto()).ToList();
            Entities.TroublePlus6Bookings.RemoveRange(troubles);
            await Entities.SaveChangesAsync(cancellationToken);

            return result;
        }

        public async Task DeletePlus6TroubleBookingsUntilTimestampAsync(DateTime timestamp, CancellationToken cancellationToken = default)
        {
            // The comparison is strict, so a booking whose Transferred equals the timestamp is
            // kept; nothing is returned, and no match still leads to an empty save.
            var plus6TroublebookingEntitiesToDelete = Entities.TroublePlus6Bookings
                                                              .Where(x => x.Transferred < timestamp)
                                                              .ToList();
            Entities.TroublePlus6Bookings.RemoveRange(plus6TroublebookingEntitiesToDelete);

            await Entities.SaveChangesAsync(cancellationToken);
        }

        public async Task UpdateTroubleTypeOfPlus6TroubleBookingAsync(long troubleBookingId, TroubleType newTroubleType, CancellationToken cancellationToken = default)
        {
            // Loads tracked so that the single property change below is written; a missing id
            // throws the not-found exception before anything changes.
            var troubleBookingEntity = await GetTroublePlus6BookingEntityAsync(troubleBookingId, asNoTracking: false, cancellationToken);

            troubleBookingEntity.TroubleType = newTroubleType;
            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Shared by every single-record Plus6 operation; read-only callers pass true so the row is
        /// not attached, writing callers pass false so edits and removals apply to it.
        /// </summary>
        private async Task<TroublePlus6Booking> GetTroublePlus6BookingEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            // Typed as IQueryable so AsNoTracking can be composed on conditionally before the
            // query runs.
            IQueryable<TroublePlus6Booking> entity = Entities.TroublePlus6Bookings;

            if (asNoTracking)
            {
                entity = entity.AsNoTracking();
            }

            // The query runs only here; a null result is turned into the not-found exception
            // carrying the requested id.
            return await entity.FirstOrDefaultAsync(troublePlus6Booking => troublePlus6Booking.Id == id, cancellationToken) ?? throw new Plus6TroubleBookingNotFoundException(id);
        }

        #endregion

        #region Plus7

        public async Task<IEnumerable<Plus7TroubleBookingDto>> CreateTroublePlus7BookingsAsync(IEnumerable<Plus7TroubleBookingDto> plus7TroubleBookings, CancellationToken cancellationToken = default)
        {
            #region check parameters

            if (plus7TroubleBookings is null) throw new ArgumentNullException(nameof(plus7TroubleBookings));

            #endregion

            // Same pattern as the Plus6 create: one save for the whole batch, then the saved
            // instances are mapped back so generated keys appear in the result.
            var entitiesToCreate = plus7TroubleBookings.Select(dto => new Plus7TroubleBookingEntity(dto)).ToList();
            Entities.Plus7TroubleBookings.AddRange(entitiesToCreate);
            await Entities.SaveChangesAsync(cancellationToken);

            return entitiesToCreate.Select(entity => entity.ToDto()).ToList();
        }

        public async Task<IEnumerable<Plus7TroubleBookingDto>> GetPlus7TroubleBookingsAsync(CancellationToken cancellationToken = default)
        {
            return (await Entities.Plus7TroubleBookings.ToListAsync(cancellationToken)).Select(entity => entity.ToDto()).ToList();
        }

        public async Task<Plus7TroubleBookingDto> GetPlus7TroubleBookingAsync(long plus7TroubleBookingId, CancellationToken cancellationToken = default)
        {
            // Read-only lookup, so tracking is off; a missing id throws
            // Plus7TroubleBookingNotFoundException.
            var entity = await GetPlus7TroubleBookingEntityAsync(plus7TroubleBookingId, asNoTracking: true, cancellationToken);
            return entity.ToDto();
        }

        public async Task<Plus7TroubleBookingDto> EditPlus7TroubleBookingAsync(EditPlus7TroubleBookingDto plus7TroubleBookingToEdit, CancellationToken cancellationToken = default)
        {
            #region check parameters

            CheckUtils.EnsureNotNull(plus7TroubleBookingToEdit);

            #endregion

            // Tracked load so that ImportEditPlus7TroubleBookingDto's changes are picked up by the
            // following save.
            var entity = await GetPlus7TroubleBookingEntityAsync(plus7TroubleBookingToEdit.Id, asNoTracking: false, cancellationToken);
            entity.ImportEditPlus7TroubleBookingDto(plus7TroubleBookingToEdit);
            await Entities.SaveChangesAsync(cancellationToken);

            return entity.ToDto();
        }

        public async Task<Plus7TroubleBookingDto> DeletePlus7TroubleBookingAsync(long plus7TroubleBookingId, CancellationToken cancellationToken = default)
        {
            var entityToDelete = await GetPlus7TroubleBookingEntityAsync(plus7TroubleBookingId, asNoTracking: false, cancellationToken);
            // Captured before removal so the returned DTO still holds the deleted row's values.
            var result = entityToDelete.ToDto();

            Entities.Plus7TroubleBookings.Remove(entityToDelete);
            await Entities.SaveChangesAsync(cancellationToken);

            return result;
        }

        public async Task<IEnumerable<Plus7TroubleBookingDto>> DeletePlus7TroubleBookingsAsync(IEnumerable<long> plus7TroubleBookingIds, CancellationToken cancellationToken = default)
        {
            #region check parameters

            CheckUtils.EnsureNotNull(plus7TroubleBookingIds);

            #endregion

            // Returns early for an empty list, so no query is issued and nothing is saved.
            if (plus7TroubleBookingIds.Empty())
            {
                return Enumerable.Empty<Plus7TroubleBookingDto>();
            }

            // Only rows that exist are removed and returned; unknown ids are silently left out of
            // the result.
            var troubles = Entities.Plus7TroubleBookings.Where(plus7TroubleBookingEntity => plus7TroubleBookingIds.Contains(plus7TroubleBookingEntity.Id)).ToList();
            var result = troubles.Select(plus7TroubleBookingEntity => plus7TroubleBookingEntity.ToDto()).ToList();
            Entities.Plus7TroubleBookings.RemoveRange(troubles);
            await Entities.SaveChangesAsync(cancellationToken);

            return result;
        }

        public async Task DeletePlus7TroubleBookingsUntilTimestampAsync(DateTime timestamp, CancellationToken cancellationToken = default)
        {
            // Rows with Transferred strictly before the timestamp are loaded and removed in one
            // save; a row stamped exactly at the timestamp survives.
            var plus7TroublebookingEntitiesToDelete = await Entities.Plus7TroubleBookings
                                                                     .Where(x => x.Transferred < timestamp)
                                                                     .ToListAsync(cancellationToken);
            Entities.Plus7TroubleBookings.RemoveRange(plus7TroublebookingEntitiesToDelete);

            await Entities.SaveChangesAsync(cancellationToken);
        }

        public async Task UpdateTroubleTypeOfPlus7TroubleBookingAsync(long plus7TroubleBookingId, TroubleType newTroubleType, CancellationToken cancellationToken = default)
        {
            // The false argument requests a tracked entity, which the TroubleType change below
            // needs in order to be saved.
            var troubleBookingEntity = await GetPlus7TroubleBookingEntityAsync(plus7TroubleBookingId, false, cancellationToken);

            troubleBookingEntity.TroubleType = newTroubleType;
            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// The method is not async, so the argument exceptions are thrown directly at the call
        /// rather than stored in the returned task.
        /// </summary>
        public Task<bool> IsPlus7TroubleBookingExistingAsync(Plus7TroubleBookingDto plus7TroubleBooking, CancellationToken cancellationToken = default)
        {
            #region check parameters

            if (plus7TroubleBooking is null) throw new ArgumentNullException(nameof(plus7TroubleBooking));
            if (plus7TroubleBooking.Booking is null) throw new ArgumentNullException("plus7TroubleBooking.Booking");
            // Booking and Booking.UID are read inside the query expression below, so both are
            // checked first so that the call fails with a named argument instead of a null
            // dereference.
            if (plus7TroubleBooking.Booking.UID is null) throw new ArgumentNullException("plus7TroubleBooking.Booking.UID");

            #endregion

            // Matches on content only, namely trouble type, booking timestamp, booking type,
            // terminal and the three UID fields, and ignores Id, so it tells whether an equal
            // booking is already stored before a new one is created.
            return Entities.Plus7TroubleBookings.AnyAsync(plus7TroubleBookingEntity =>
                      plus7TroubleBooking.TroubleType == plus7TroubleBookingEntity.TroubleType &&
                      plus7TroubleBooking.Booking.BookingTimestamp == plus7TroubleBookingEntity.BookingTimestamp &&
                      plus7TroubleBooking.Booking.BookingType == plus7TroubleBookingEntity.BookingType &&
                      plus7TroubleBooking.Booking.TerminalId == plus7TroubleBookingEntity.TerminalId &&
                      plus7TroubleBooking.Booking.UID.TransponderType == plus7TroubleBookingEntity.UID.TransponderType &&
                      plus7TroubleBooking.Booking.UID.TransponderNumber == plus7TroubleBookingEntity.UID.TransponderNumber &&
                      plus7TroubleBooking.Booking.UID.NfcIdentificationToken == plus7TroubleBookingEntity.UID.NfcIdentificationToken, cancellationToken);
        }

        /// <summary>
        /// Plus7 counterpart of the Plus6 helper: tracking is optional and a missing id throws
        /// Plus7TroubleBookingNotFoundException with that id.
        /// </summary>
        private async Task<Plus7TroubleBookingEntity> GetPlus7TroubleBookingEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            IQueryable<Plus7TroubleBookingEntity> entity = Entities.Plus7TroubleBookings;

            if (asNoTracking)
            {
                entity = entity.AsNoTracking();
            }

            return await entity.FirstOrDefaultAsync(troublePlus6Booking => troublePlus6Booking.Id == id, cancellationToken) ?? throw new Plus7TroubleBookingNotFoundException(id);
        }

        #endregion

        #endregion
    }
}
