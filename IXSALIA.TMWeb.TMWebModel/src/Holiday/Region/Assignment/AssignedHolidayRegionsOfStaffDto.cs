using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Itenso.TimePeriod;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment
{
    /// <summary>
    /// An immutable set of all assigned holiday regions which are relevant for a staff member.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AssignedHolidayRegionsOfStaffDto
    {
        /// <summary>
        /// The id of the employee to which the <see cref="AssignedHolidayRegion"/> are assigned.
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// Contains the assigned holiday regions for each relevant date.
        /// The key is the starting day from where and ending day until where the holiday region is assigned.
        /// </summary>
        public IDictionary<Date, long>? AssignedHolidayRegion { get; set; }
    }
}
