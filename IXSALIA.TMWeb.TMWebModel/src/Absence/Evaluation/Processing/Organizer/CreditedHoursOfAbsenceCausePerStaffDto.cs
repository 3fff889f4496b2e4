/*
 * Collects, per staff member, the credited hours of each absence cause together with the time
 * ranges that are not valid working days and their reasons. The constructor starts every
 * collection empty rather than null, so readers can iterate them even when nothing was added.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Converter;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// Credited hours per absence cause of one staff member. The collections start empty so they
    /// can be merged into.
    /// </summary>
    public class CreditedHoursOfAbsenceCausePerStaffDto
    {
        public CreditedHoursOfAbsenceCausePerStaffDto()
        {
            // An absence cause without an entry does not appear in the result at all.
            CreditedHoursPerAbsenceCause = new Dictionary<MinimumAbsenceCauseDto, TimeSpan>();
            // Keyed by time frame, so one entry can cover several days that share the same
            // validity reason.
            ReasonsOfInvalidityForTimeRanges = new Dictionary<ITimeFrame, WorkingDayValidityType>();
            // Starts as an empty sequence, not null.
            ValidityDetails = Enumerable.Empty<ValidityDetailType>();
        }

        public StaffDto Staff { get; set; }

        [JsonConverter(typeof(DictionaryJsonConverter<MinimumAbsenceCauseDto, TimeSpan>))]
        public IDictionary<MinimumAbsenceCauseDto, TimeSpan> CreditedHoursPerAbsenceCause { get; set; }

        [JsonConverter(typeof(DictionaryJsonConverter<ITimeFrame, WorkingDayValidityType>))]
        public IDictionary<ITimeFrame, WorkingDayValidityType> ReasonsOfInvalidityForTimeRanges { get; set; }

        public IEnumerable<ValidityDetailType> ValidityDetails { get; set; }
    }
}
