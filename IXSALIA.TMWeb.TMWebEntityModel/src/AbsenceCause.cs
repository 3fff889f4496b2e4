/*
 * Describes an absence cause with its colour and default absence values, and converts it to two
 * dto shapes: a minimum one without the predefined flag, active flag and default values, and a
 * full one. ImportDto fills every value but the id, so the constructor taking a dto leaves Id at
 * zero. The colour is stored as an ARGB integer and read through the unmapped Color view; the
 * three component lists link the cause to payroll export calculation components.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Absence;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Dalug;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lexware;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lodas;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// A cause staff and group absences are booked with.
    /// </summary>
    public class AbsenceCause
    {
        public AbsenceCause()
        {
            // A new cause starts active and with a default value block, so code reading
            // DefaultValuesForAbsence finds it set.
            IsActive = true;
            DefaultValuesForAbsence = new DefaultValuesForAbsenceEntity();
        }

        public AbsenceCause(AbsenceCauseDto dto)
            : this()
        {
            ImportDto(dto);
        }

        public long Id { get; set; }

        public AbsenceCauseType Type { get; set; }

        public string Name { get; set; }

        public string Abbreviation { get; set; }

        /// <summary>
        /// The colour as ARGB value; Color below is the unmapped view of it.
        /// </summary>
        [Column("Color")]
        public int ColorAsArgb { get; set; }

        [NotMapped]
        public Color Color
        {
            // Color.FromArgb on the stored integer gives back all four channels, alpha included,
            // so a colour set through the setter reads back with the same ARGB value.
            get => Color.FromArgb(ColorAsArgb);
            set => ColorAsArgb = value.ToArgb();
        }

        public bool IsOnlyInformational { get; set; }

        public bool IsRelevantForLeaveCalculation { get; set; }

        public bool IsPredefined { get; set; }

        public bool IsActive { get; set; }

        public DefaultValuesForAbsenceEntity DefaultValuesForAbsence { get; set; }

        public virtual IList<DalugCalculationComponentEntity> DalugCalculationComponentEntities { get; set; }

        public virtual IList<LodasCalculationComponentEntity> LodasCalculationComponentEntities { get; set; }

        public virtual IList<LexwareCalculationComponentEntity> LexwareCalculationComponentEntities { get; set; }

        /// <summary>
        /// Reads the three component collections, so they have to be loaded.
        /// </summary>
        [NotMapped]
        public bool IsUsedInAnyCalculationComponentEntity =>
            (DalugCalculationComponentEntities?.Any() ?? false)
            || (LodasCalculationComponentEntities?.Any() ?? false)
            || (LexwareCalculationComponentEntities?.Any() ?? false);

        public MinimumAbsenceCauseDto ToMinimumAbsenceCauseDto()
        {
            return new MinimumAbsenceCauseDto
            {
                Id = Id,
                Type = Type,
                Name = Name,
                Abbreviation = Abbreviation,
                Color = Color,
                IsOnlyInformational = IsOnlyInformational,
                IsRelevantForLeaveCalculation = IsRelevantForLeaveCalculation
            };
        }

        public AbsenceCauseDto ToAbsenceCauseDto()
        {
            // A null default block is replaced by a new one before conversion, so the full dto
            // always carries default values.
            return new AbsenceCauseDto
            {
                Id = Id,
                Type = Type,
                Name = Name,
                Abbreviation = Abbreviation,
                Color = Color,
                IsOnlyInformational = IsOnlyInformational,
                IsRelevantForLeaveCalculation = IsRelevantForLeaveCalculation,
                IsPredefined = IsPredefined,
                IsActive = IsActive,
                DefaultValuesForAbsence = (DefaultValuesForAbsence ?? new DefaultValuesForAbsenceEntity()).ToDto()
            };
        }

        /// <summary>
        /// Takes every value but the Id.
        /// </summary>
        public void ImportDto(AbsenceCauseDto dto)
        {
            // The dto is checked before any value is taken from it.
            CheckUtils.EnsureNotNull(dto);

            Type = dto.Type;
            Name = dto.Name;
            Abbreviation = dto.Abbreviation;
            Color = dto.Color;
            IsOnlyInformational = dto.IsOnlyInformational;
            IsRelevantForLeaveCalculation = dto.IsRelevantForLeaveCalculation;
            IsPredefined = dto.IsPredefined;
            IsActive = dto.IsActive;
            // A new default block is built from the dto's values each time; a null block in the
            // dto gives the values a new dto starts with.
            DefaultValuesForAbsence = new DefaultValuesForAbsenceEntity(dto.DefaultValuesForAbsence);
        }
    }
}
