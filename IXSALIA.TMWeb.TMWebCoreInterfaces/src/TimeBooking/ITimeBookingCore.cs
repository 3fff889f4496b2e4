/*
 * Declares the changing side of time bookings: create single, supplemented or batch bookings, edit
 * a booking fully or only its booking type, and delete. It also declares editability and
 * removability checks that return ObjectManipulabilityDto. Extending ITMWebObservable over
 * IList<TimeBookingChangedEvent> makes every implementation a source of change-event lists as
 * well.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking
{
    public interface ITimeBookingCore : ITMWebObservable<IList<TimeBookingChangedEvent>>
    {
        Task<TimeBookingDto> CreateTimeBookingAsync(CreateTimeBookingDto timeBooking, CancellationToken cancellationToken = default);
        /// <summary>
        /// Same input as CreateTimeBookingAsync plus a flag stating whether the staff member is the
        /// creator of the booking.
        /// </summary>
        Task<TimeBookingDto> CreateSupplementedTimeBookingAsync(CreateTimeBookingDto timeBooking, bool staffIsCreatorOfBooking, CancellationToken cancellationToken = default);
        /// <summary>
        /// Unlike the single-create methods, the batch form returns CreateTimeBookingResultDto
        /// items instead of TimeBookingDto.
        /// </summary>
        Task<IEnumerable<CreateTimeBookingResultDto>> CreateTimeBookingsAsync(IEnumerable<CreateTimeBookingDto> timeBookingsToCreate, CancellationToken cancellationToken = default);
        Task<TimeBookingDto> EditTimeBookingAsync(EditTimeBookingDto timeBookingToEdit, CancellationToken cancellationToken = default);
        Task<TimeBookingDto> EditBookingTypeOfTimeBookingAsync(long timeBookingId, BookingType bookingType, CancellationToken cancellationToken = default);
        /// <summary>
        /// Deletion returns a TimeBookingDto rather than nothing.
        /// </summary>
        Task<TimeBookingDto> DeleteTimeBookingAsync(long timeBookingId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Both checks take only a booking id and return ObjectManipulabilityDto, which carries
        /// reasons beyond a plain yes or no.
        /// </summary>
        Task<ObjectManipulabilityDto> GetTimeBookingEditabilityWithReasonsAsync(long timeBookingId, CancellationToken cancellationToken = default);
        Task<ObjectManipulabilityDto> GetTimeBookingRemovabilityWithReasonsAsync(long timeBookingId, CancellationToken cancellationToken = default);
    }
}
