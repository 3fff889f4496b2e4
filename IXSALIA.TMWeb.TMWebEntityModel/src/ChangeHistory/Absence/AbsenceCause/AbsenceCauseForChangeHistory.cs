/*
 * Stores a snapshot of an absence cause for the change history and converts it back into the full
 * cause dto. The snapshot has its own Id, while the cause's id is copied into AbsenceCauseId and
 * returned by ToDto as the dto's Id. The colour and the default values are kept as in
 * AbsenceCause: as an ARGB column behind an unmapped Color, and as a default value block built
 * from the dto.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence.AbsenceCause
{
    /// <summary>
    /// A copy of an absence cause as it was before or after a change. The cause's own id is kept in
    /// AbsenceCauseId.
    /// </summary>
    public class AbsenceCauseForChangeHistory
    {
        public AbsenceCauseForChangeHistory()
        {
            // A snapshot made without a dto still starts with a default block.
            DefaultValuesForAbsence = new DefaultValuesForAbsenceEntity();
        }

        /// <summary>
        /// Unlike AbsenceCause.ImportDto, this takes the dto's id, but stores it in AbsenceCauseId
        /// and leaves the snapshot's own Id at zero.
        /// </summary>
        public AbsenceCauseForChangeHistory(AbsenceCauseDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            AbsenceCauseId = dto.Id;
            Type = dto.Type;
            Name = dto.Name;
            Abbreviation = dto.Abbreviation;
            Color = dto.Color;
            IsOnlyInformational = dto.IsOnlyInformational;
            IsRelevantForLeaveCalculation = dto.IsRelevantForLeaveCalculation;
            IsPredefined = dto.IsPredefined;
            IsActive = dto.IsActive;
            DefaultValuesForAbsence = new DefaultValuesForAbsenceEntity(dto.DefaultValuesForAbsence);
        }

        public long Id { get; set; }

        public long AbsenceCauseId { get; set; }

        public AbsenceCauseType Type { get; set; }

        public string Name { get; set; }

        public string Abbreviation { get; set; }

        [Column("Color")]
        public int ColorAsArgb { get; set; }

        [NotMapped]
        public Color Color
        {
            get => Color.FromArgb(ColorAsArgb);
            set => ColorAsArgb = value.ToArgb();
        }

        public bool IsOnlyInformational { get; set; }

        public bool IsRelevantForLeaveCalculation { get; set; }

        public bool IsPredefined { get; set; }

        public bool IsActive { get; set; }

        public DefaultValuesForAbsenceEntity DefaultValuesForAbsence { get; set; }

        public AbsenceCauseDto ToDto()
        {
            // The dto's Id is the cause's id, not the snapshot's, so the history names the cause
            // as it was; a null default block is replaced as in AbsenceCause.
            return new AbsenceCauseDto
            {
                Id = AbsenceCauseId,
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
    }
}
