using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    /// <summary>
    /// Objectified model for streaming a time booking pair from CalveMex 5.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class CalveMex5TimeBookingPairDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalveMex5TimeBookingPairDto"/> class.
        /// </summary>
        public CalveMex5TimeBookingPairDto()
        {
        }

        /// <summary>
        /// Gets or sets the first time booking.
        /// </summary>
        /// <value>
        /// The first time booking.
        /// </value>
        public CalveMex5TimeBookingDto? First { get; set; }

        /// <summary>
        /// Gets or sets the second time booking.
        /// </summary>
        /// <value>
        /// The second time booking.
        /// </value>
        public CalveMex5TimeBookingDto? Second { get; set; }
    }
}
