using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory
{
    /// <summary>
    /// What every change history entry holds: who changed what when and why. Each kind of entry
    /// has a table of its own; this class is not mapped itself.
    /// </summary>
    public abstract class ChangeEntry
    {
        public long Id { get; set; }

        /// <summary>
        /// Null once the user who made the change has been removed.
        /// </summary>
        public long? WhoId { get; set; }

        [ForeignKey(nameof(WhoId))]
        public virtual User Who { get; set; }

        public DateTimeOffset When { get; set; }

        [MaxLength(ValidationLengths.VeryLongInput)]
        public string Why { get; set; }

        public ChangeType ChangeType { get; set; }

        /// <summary>
        /// Takes who, when and why; the user is linked by key only, so the user is not added again.
        /// </summary>
        public static ChangeEntryT FromDto<ChangeEntryT>(ChangeHistoryEntryDto dto)
            where ChangeEntryT : ChangeEntry, new()
        {
            CheckUtils.EnsureNotNull(dto);

            return new ChangeEntryT
            {
                WhoId = dto.Who?.Id,
                When = dto.When,
                Why = dto.Why
            };
        }

        public ChangeHistoryEntryDtoT ToDto<ChangeHistoryEntryDtoT>()
            where ChangeHistoryEntryDtoT : ChangeHistoryEntryDto, new()
        {
            return new ChangeHistoryEntryDtoT
            {
                Id = Id,
                Who = Who?.ToUserDto(),
                When = When,
                Why = Why
            };
        }
    }
}
