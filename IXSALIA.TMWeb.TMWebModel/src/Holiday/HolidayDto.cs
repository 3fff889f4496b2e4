using System.Diagnostics.CodeAnalysis;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Holiday
{
    /// <summary>
    /// A specific holiday date.
    /// A specific holiday date occurs when the <see cref="Definition"/> is applied at a specific year.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HolidayDto
    {
        /// <summary>
        /// The definition of the holiday e. g. name, type, appraisal, date definition ...
        /// </summary>
        public HolidayDefinitionDto? Definition { get; set; }

        /// <summary>
        /// The date of the holiday.
        /// </summary>
        /// <remarks>
        /// The date has no information about the time, the time information must be retrieved by the <see cref="Definition"/>.
        /// </remarks>
        public Date Date { get; set; }
    }
}
