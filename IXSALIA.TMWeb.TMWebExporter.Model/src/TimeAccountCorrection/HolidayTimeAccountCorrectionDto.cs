/*
 * A holiday correction for a staff member and working day: a time value plus the identifiers of
 * the holiday definitions involved. That identifier list may be null.
 */
using System;
using System.Collections.Generic;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection
{
    public class HolidayTimeAccountCorrectionDto
    {
        public HolidayTimeAccountCorrectionDto()
        {
        }

        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public TimeSpan Value { get; set; }

        public IEnumerable<long>? HolidayDefinitions { get; set; }
    }
}
