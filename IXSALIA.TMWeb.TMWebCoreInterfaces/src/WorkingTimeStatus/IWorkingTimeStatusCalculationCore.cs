/*
 * Declares synchronous computation of a WorkingTimeStatusType from a previous status and either
 * one BookingType or a sequence of them. It also exposes which booking types are relevant.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus
{
    public interface IWorkingTimeStatusCalculationCore
    {
        WorkingTimeStatusType CalculateWorkingStatus(WorkingTimeStatusType oldStatus, BookingType bookingType);

        WorkingTimeStatusType CalculateWorkingStatus(WorkingTimeStatusType oldStatus, IEnumerable<BookingType> bookingTypes);

        IEnumerable<BookingType> GetRelevantBookingTypesForWorkingTimeStatus();
    }
}
