/*
 * Takes time bookings received from Plus6, has them analysed, and splits the results by whether
 * each booking is trouble-free. Inside a single transaction from the base class wrapper,
 * trouble-free bookings go to the external import, and the rest become trouble bookings stamped
 * with one shared transfer time. Analysis runs first because both later steps consume its results.
 * Either later step is skipped when its group is empty.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;
using IXSALIA.TMWeb.TMWebTransaction;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TimeBooking
{
    public class ReceiveTimeBookingCore : TransactionCore, IReceiveTimeBookingCore
    {
        #region Fields

        private readonly IAnalyseTimeBookingCore analyseTimeBookingCore;

        private readonly IExternalTimeBookingImportCore externalTimeBookingImportCore;

        private readonly ITroubleBookingCore troubleBookingCore;

        #endregion Fields

        #region Constructors

        public ReceiveTimeBookingCore(IAnalyseTimeBookingCore analyseTimeBookingCore, IExternalTimeBookingImportCore externalTimeBookingImportCore, ITroubleBookingCore troubleBookingCore)
        {
            this.analyseTimeBookingCore = analyseTimeBookingCore;
            this.externalTimeBookingImportCore = externalTimeBookingImportCore;
            this.troubleBookingCore = troubleBookingCore;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Throws for a null collection before the transaction is opened. If analysis yields
        /// nothing, neither the import nor trouble creation is called.
        /// </summary>
        public async Task ProcessReceivedTimeBookingsFromPlus6Async(IEnumerable<Plus6TimeBookingDto> receivedTimeBookings, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(receivedTimeBookings);
            await GenerateTransactionHandlerWrapper().ExecuteWithTransactionAsync(async () =>
            {
                // Captured once so that every trouble booking created by this call carries the
                // same Transferred value.
                var transferred = DateTime.Now;

                // Grouping on IsTroubleFree gives at most two groups, keyed true and false. ToList
                // keeps the grouping from being redone by each of the two filters below.
                var analysedBookings = (await analyseTimeBookingCore.AnalysePlus6TimeBookingsAsync(receivedTimeBookings, cancellationToken)).GroupBy(booking => booking.IsTroubleFree).ToList();

                var troubleFreeTimeBookings = analysedBookings.SelectManyWhere(x => x.Key).Select(analysedBooking => analysedBooking).ToList();
                var analysedTroubleBookings = analysedBookings.SelectManyWhere(x => !x.Key).ToList();

                if (troubleFreeTimeBookings.Any())
                {
                    await externalTimeBookingImportCore.ImportAnalysedPlus6TimeBookingsAsync(troubleFreeTimeBookings, cancellationToken);
                }

                if (analysedTroubleBookings.Any())
                {
                    var analysedTroublePlus6Bookings = GenerateTroublePlus6Bookings(analysedTroubleBookings, transferred);
                    await troubleBookingCore.CreateTroublePlus6BookingsAsync(analysedTroublePlus6Bookings, cancellationToken);
                }
            });
        }

        /// <summary>
        /// Copies each booking with its trouble type and the shared transfer time. TroubleType must
        /// have a value for every booking passed in, because Nullable.Value throws
        /// InvalidOperationException when it is null.
        /// </summary>
        private static IEnumerable<TroublePlus6BookingDto> GenerateTroublePlus6Bookings(IEnumerable<AnalysedPlus6TimeBookingDto> analysedPlus6TimeBookings, DateTime transferred)
        {
            CheckUtils.EnsureNotNull(analysedPlus6TimeBookings);

            return analysedPlus6TimeBookings.Select(analysedPlus6TimeBooking => new TroublePlus6BookingDto
            {
                Booking = analysedPlus6TimeBooking.Booking,
                TroubleType = analysedPlus6TimeBooking.TroubleType!.Value,
                Transferred = transferred
            }).ToList();
        }

        #endregion Methods
    }
}
