using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    /// <summary>
    /// Objectified model for streaming a staffmember from CalveMex5.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CalveMex5StaffDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalveMex5StaffDto"/> class.
        /// </summary>
        public CalveMex5StaffDto()
        {
        }

        /// <summary>
        /// Gets or sets the staff number.
        /// </summary>
        /// <value>
        /// The staff number.
        /// </value>
        public long StaffNumber { get; set; }

        /// <summary>
        /// The forename of the staff.
        /// </summary>
        public string? Forename { get; set; }

        /// <summary>
        /// The surname of the staff.
        /// </summary>
        public string? Surname { get; set; }
    }
}
