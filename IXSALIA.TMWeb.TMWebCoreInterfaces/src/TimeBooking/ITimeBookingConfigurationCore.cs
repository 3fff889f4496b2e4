/*
 * Declares reading and writing of the time booking configuration, where the setter returns a
 * TimeBookingConfigurationDto. It also declares a query listing booking types paired with their
 * activation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.TimeBooking.Configuration;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking
{
    public interface ITimeBookingConfigurationCore
    {
        Task<TimeBookingConfigurationDto> GetTimeBookingConfigurationAsync(CancellationToken cancellationToken = default);
        Task<TimeBookingConfigurationDto> SetTimeBookingConfigurationAsync(TimeBookingConfigurationDto timeBookingConfiguration, CancellationToken cancellationToken = default);

        Task<IEnumerable<BookingTypeWithActivationDto>> GetActivatedBookingTypesAsync(CancellationToken cancellationToken = default);
    }
}
