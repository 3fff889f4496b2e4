using System.Collections.Concurrent;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings
{
    /// <summary>
    /// Dto that contains the evaluation maping per weekday in detail and for calculation purpose in form of a collection.
    /// The two options are mutual exclusive. To access the other side maintain a direct reference.
    /// </summary>
    public partial class CalculationShiftSequenceDefinitionWeekdaySettingsDto
    {
        /// <summary>
        /// For each weekday using the id of the daily shift schedule.
        /// Null effectively means that no daily shift schedule should be used on that weekday.
        /// </summary>
        public IEnumerable<long?> ShiftPerWeekday { get; set; }
    }
}
