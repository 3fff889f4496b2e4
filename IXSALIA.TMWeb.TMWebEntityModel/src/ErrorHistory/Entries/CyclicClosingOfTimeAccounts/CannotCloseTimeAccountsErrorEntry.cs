/*
 * Records that time accounts of the listed staff could not be closed up to a closing date, and
 * converts that record to and from its dtos. One entity class stands for two error kinds. The
 * constructor accepts the shared base dto, and on export the caller picks one of the two To
 * methods. Both methods run through one generic helper, which lets ExportTo fill the common values
 * and then adds the closing date and the converted staff list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebEntityModel.BasicCopy;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts;

namespace IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts
{
    /// <summary>
    /// Time accounts of the named staff could not be closed up to the closing date, due to a faulty
    /// configuration or an internal error (the entry's type tells which).
    /// </summary>
    [Table("CannotCloseTimeAccountsErrorEntry")]
    public class CannotCloseTimeAccountsErrorEntry : ErrorEntry
    {
        public CannotCloseTimeAccountsErrorEntry()
        {
            Staff = new List<BasicStaff>();
        }

        public CannotCloseTimeAccountsErrorEntry(CannotCloseTimeAccountsErrorEntryDto dto)
            : base(dto)
        {
            ClosingDate = dto.ClosingDate.DateTime;
            // A null staff list in the dto becomes an empty list, so Staff is never null right
            // after this constructor.
            Staff = (dto.Staff ?? Enumerable.Empty<TMWebModel.Staff.BasicStaffDto>()).Select(staff => new BasicStaff(staff)).ToList();
        }

        public DateTime ClosingDate { get; set; }

        public virtual IList<BasicStaff> Staff { get; set; }

        public CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto ToCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto()
        {
            return ExportCannotCloseTimeAccountsValuesTo(new CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto());
        }

        public CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto ToCannotCloseTimeAccountsDueToInternalErrorErrorEntryDto()
        {
            return ExportCannotCloseTimeAccountsValuesTo(new CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto());
        }

        /// <summary>
        /// The constraint lets both exports share this code; it returns the same dto it was given,
        /// now filled.
        /// </summary>
        private ErrorEntryDtoT ExportCannotCloseTimeAccountsValuesTo<ErrorEntryDtoT>(ErrorEntryDtoT dto)
            where ErrorEntryDtoT : CannotCloseTimeAccountsErrorEntryDto
        {
            ExportTo(dto);
            dto.ClosingDate = ClosingDate.ToItensoDate();
            // A null Staff collection is exported as an empty list, so the dto never gets null.
            dto.Staff = (Staff ?? new List<BasicStaff>()).Select(staff => staff.ToDto()).ToList();
            return dto;
        }
    }
}
