/*
 * Serializable holder that pairs a weekly work schedule's name with a sequence of reason values
 * describing why it was only partly imported. Callers set both properties.
 */
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Import.PartialImport
{
    [Serializable]
    public class PartiallyImportedWeeklyWorkScheduleDto
    {
        public PartiallyImportedWeeklyWorkScheduleDto()
        {
        }

        public string Name { get; set; }
        public IEnumerable<PartialImportOfWeeklyWorkScheduleReasonType> Reasons { get; set; }
    }
}
