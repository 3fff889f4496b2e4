/*
 * Declares management of trouble bookings in two parallel sets, Plus6 and Plus7. Each set covers
 * creating, listing, getting by id, editing, deleting one or many, and importing again either
 * singly or all at once. A separate method deletes trouble bookings of a TroubleBookingType up to
 * a DateTime timestamp. Edit and delete calls return the affected DTOs, and the import calls
 * return import result DTOs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking
{
    public interface ITroubleBookingCore
    {
        /// <summary>
        /// Belongs to neither set: it selects by TroubleBookingType and a plain DateTime rather
        /// than by ids.
        /// </summary>
        Task DeleteTroubleBookingsUntilTimestampAsync(TroubleBookingType type, DateTime timestamp, CancellationToken cancellationToken = default);

        /// <summary>
        /// Plus6 creation exists only in batch form, whereas Plus7 offers both
        /// CreateTroublePlus7BookingAsync and a batch variant.
        /// </summary>
        Task<IEnumerable<TroublePlus6BookingDto>> CreateTroublePlus6BookingsAsync(IEnumerable<TroublePlus6BookingDto> troublePlus6Bookings, CancellationToken cancellationToken = default);

        Task<IEnumerable<TroublePlus6BookingDto>> GetTroublePlus6BookingsAsync(CancellationToken cancellationToken = default);

        Task<TroublePlus6BookingDto> GetTroublePlus6BookingAsync(long troublePlus6BookingId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes a separate EditPlus6TroubleBookingDto as input but returns the full
        /// TroublePlus6BookingDto.
        /// </summary>
        Task<TroublePlus6BookingDto> EditTroublePlus6BookingAsync(EditPlus6TroubleBookingDto troublePlus6BookingToEdit, CancellationToken cancellationToken = default);

        Task<TroublePlus6BookingDto> DeleteTroublePlus6BookingAsync(long troublePlus6BookingId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Batch delete takes ids and returns the matching DTOs, mirroring
        /// DeleteTroublePlus6BookingAsync.
        /// </summary>
        Task<IEnumerable<TroublePlus6BookingDto>> DeleteTroublePlus6BookingsAsync(IEnumerable<long> troublePlus6BookingIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// The single import returns one Plus6TroubleBookingImportResultDto, and the all variant
        /// returns a sequence of them without taking any ids.
        /// </summary>
        Task<Plus6TroubleBookingImportResultDto> ImportPlus6TroubleBookingAgainAsync(long troublePlus6BookingId, CancellationToken cancellationToken = default);
        Task<IEnumerable<Plus6TroubleBookingImportResultDto>> ImportAllPlus6TroubleBookingsAgainAsync(CancellationToken cancellationToken = default);

        Task<Plus7TroubleBookingDto> CreateTroublePlus7BookingAsync(Plus7TroubleBookingDto plus7TroubleBooking, CancellationToken cancellationToken = default);

        Task<IEnumerable<Plus7TroubleBookingDto>> CreateTroublePlus7BookingsAsync(IEnumerable<Plus7TroubleBookingDto> plus7TroubleBookings, CancellationToken cancellationToken = default);

        /// <summary>
        /// Plus7 getters are named GetPlus7TroubleBookings rather than following the Plus6
        /// GetTroublePlus6Bookings pattern, which matters when searching for them.
        /// </summary>
        Task<IEnumerable<Plus7TroubleBookingDto>> GetPlus7TroubleBookingsAsync(CancellationToken cancellationToken = default);

        Task<Plus7TroubleBookingDto> GetPlus7TroubleBookingAsync(long plus7TroubleBookingId, CancellationToken cancellationToken = default);

        Task<Plus7TroubleBookingDto> EditPlus7TroubleBookingAsync(EditPlus7TroubleBookingDto plus7TroubleBookingToEdit, CancellationToken cancellationToken = default);

        Task<Plus7TroubleBookingDto> DeletePlus7TroubleBookingAsync(long plus7TroubleBookingId, CancellationToken cancellationToken = default);

        Task<IEnumerable<Plus7TroubleBookingDto>> DeletePlus7TroubleBookingsAsync(IEnumerable<long> plus7TroubleBookingIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Mirrors the Plus6 import pair, returning Plus7TroubleBookingImportResultDto.
        /// </summary>
        Task<Plus7TroubleBookingImportResultDto> ImportPlus7TroubleBookingAgainAsync(long plus7TroubleBookingId, CancellationToken cancellationToken = default);
        Task<IEnumerable<Plus7TroubleBookingImportResultDto>> ImportAllPlus7TroubleBookingsAgainAsync(CancellationToken cancellationToken = default);
    }
}
