using System.Diagnostics.CodeAnalysis;

namespace IXSALIA.TMWeb.TMWebModel.Holiday
{
    /// <summary>
    /// A specific holiday date of an employee.
    /// A specific holiday date occurs when the <see cref="HolidayDto.Definition"/> is applied at a specific year.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HolidayOfStaffDto : HolidayDto
    {
        /// <summary>
        /// The id of the employee for whom the holiday should be applied.
        /// </summary>
        public long StaffId { get; set; }
    }
}
