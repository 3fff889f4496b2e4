using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    /// <summary>
    /// Objectified model for streaming a time booking from CalveMex 5.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class CalveMex5TimeBookingDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalveMex5TimeBookingDto"/> class.
        /// </summary>
        public CalveMex5TimeBookingDto()
        {
        }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        public DateTime? Timestamp { get; set; }
    }
}
