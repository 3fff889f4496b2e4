using System;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;

namespace IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory
{
    /// <summary>
    /// What every error history entry holds. Each kind of entry keeps its own values in a table of
    /// its own that shares this row's key.
    /// </summary>
    public abstract class ErrorEntry
    {
        protected ErrorEntry()
        {
        }

        protected ErrorEntry(ErrorEntryDto dto)
        {
            Category = dto.Category;
            Type = dto.Type;
            Timestamp = dto.Timestamp;
        }

        public long Id { get; set; }

        public ErrorCategoryOfErrorHistoryType Category { get; set; }

        public ErrorTypeOfErrorHistoryType Type { get; set; }

        public DateTime Timestamp { get; set; }

        public ErrorEntryDto ToErrorEntryDto()
        {
            return ExportTo(new ErrorEntryDto());
        }

        /// <summary>
        /// Fills the values every entry dto has and returns the dto.
        /// </summary>
        protected ErrorEntryDtoT ExportTo<ErrorEntryDtoT>(ErrorEntryDtoT dto)
            where ErrorEntryDtoT : ErrorEntryDto
        {
            dto.Id = Id;
            dto.Category = Category;
            dto.Type = Type;
            dto.Timestamp = Timestamp;
            return dto;
        }
    }
}
