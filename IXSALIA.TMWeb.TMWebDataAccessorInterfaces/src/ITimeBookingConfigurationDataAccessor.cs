/*
 * Declares reading and replacing a map from booking type to an allowed flag. The setter takes and
 * returns the same dictionary shape.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
   /// <summary>
   /// Accessor to retrieve configuration parameters for booking.
   /// </summary>
   public interface ITimeBookingConfigurationDataAccessor
   {
      Task<IDictionary<BookingType, bool>> GetAllowedTimeBookingTypesAsync(CancellationToken cancellationToken = default);

      Task<IDictionary<BookingType, bool>> SetAllowedTimeBookingTypesAsync(IDictionary<BookingType, bool> allowedTimeBookingTypes, CancellationToken cancellationToken = default);
   }
}
