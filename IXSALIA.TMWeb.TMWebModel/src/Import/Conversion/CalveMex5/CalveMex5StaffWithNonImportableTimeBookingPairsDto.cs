using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    /// <summary>
    /// Holder for all non-importable TimeBookingPairs of a staff from TM5.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class CalveMex5StaffWithNonImportableTimeBookingPairsDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalveMex5StaffWithNonImportableTimeBookingPairsDto"/> class.
        /// </summary>
        public CalveMex5StaffWithNonImportableTimeBookingPairsDto()
        {
        }

        /// <summary>
        /// The staff with Time-bookings which cannot be imported
        /// </summary>
        public CalveMex5StaffDto? Staff { get; set; }

        /// <summary>
        /// All Time-booking-pairs of the <see cref="Staff"/> which cannot be imported
        /// </summary>
        public IEnumerable<CalveMex5TimeBookingPairDto>? TimeBookingPairs { get; set; }

        /// <summary>
        /// The amount of non importable Time-booking-pairs
        /// </summary>
        public int AmountOfNonImportableTimeBookingPairs { get; set; }

        /// <summary>
        /// The amount of overall Time-booking-pairs (importable and non importable).
        /// </summary>
        public int AmountOfAllTimeBookingPairs { get; set; }
    }
}
