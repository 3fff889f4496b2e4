/*
 * Extends the minimal absence cause with predefined, active and default-value settings; every new
 * instance starts active and gets its own fresh default-values object.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    [Serializable]
    public class AbsenceCauseDto : MinimumAbsenceCauseDto
    {
        public AbsenceCauseDto()
        {
            IsActive = true;
            DefaultValuesForAbsence = new DefaultValuesForAbsenceDto();
        }

        public AbsenceCauseDto(string name, string abbreviation)
            : this()
        {
            Abbreviation = abbreviation;
            Name = name;
        }

        public bool IsPredefined { get; set; }

        public bool IsActive { get; set; }

        public DefaultValuesForAbsenceDto DefaultValuesForAbsence { get; set; }
    }
}
