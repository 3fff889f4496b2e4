/*
 * Serializable holder that pairs a daily work schedule name with a long weekly work schedule value
 * and carries no logic.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    [Serializable]
    public class NonImportableCalveMex5DailyWorkSchedule
    {
        public NonImportableCalveMex5DailyWorkSchedule()
        {
        }

        public string Name { get; set; }
        public long WeeklyWorkSchedule { get; set; }
    }
}
