/*
 * Links a change entry to snapshots of an absence cause taken before and after the change. It
 * converts the entry into its dto and maps the stored change type to the absence cause change
 * type.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence.AbsenceCause;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence.AbsenceCause
{
    /// <summary>
    /// A created, edited or deleted absence cause, with copies of the cause before and after.
    /// </summary>
    public class ChangeEntryForAbsenceCause : ChangeEntry
    {
        public long? OldAbsenceCauseId { get; set; }

        [ForeignKey(nameof(OldAbsenceCauseId))]
        public virtual AbsenceCauseForChangeHistory OldAbsenceCause { get; set; }

        public long? NewAbsenceCauseId { get; set; }

        [ForeignKey(nameof(NewAbsenceCauseId))]
        public virtual AbsenceCauseForChangeHistory NewAbsenceCause { get; set; }

        public ChangeHistoryEntryForAbsenceCauseDto ToDto()
        {
            var dto = ToDto<ChangeHistoryEntryForAbsenceCauseDto>();
            // Throws if the stored change type belongs to another subject.
            dto.ChangeType = ChangeTypeConverter.ConvertToAbsenceCauseChangeType(ChangeType);
            // A missing snapshot leaves that side of the dto null.
            dto.OldAbsenceCause = OldAbsenceCause?.ToDto();
            dto.NewAbsenceCause = NewAbsenceCause?.ToDto();
            return dto;
        }
    }
}
