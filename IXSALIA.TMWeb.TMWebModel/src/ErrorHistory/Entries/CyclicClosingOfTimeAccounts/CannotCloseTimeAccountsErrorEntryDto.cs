using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts
{
    /// <summary>
    /// Error entry that occurs, when one or more <see cref="BasicStaffDto"/> 
    /// could not be closed together in a time account closing process stage.
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/2014/TMWeb")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix",
        Justification = "[Dev]: This are cannot close not enough time account errors, thus suffix Error makes sense.")]
    public abstract class CannotCloseTimeAccountsErrorEntryDto : ErrorEntryDto
    {
        /// <summary>
        /// Constructor of CannotCloseTimeAccountsErrorEntryDto.
        /// </summary>
        /// <param name="category">The <see cref="ErrorCategoryOfErrorHistoryType"/> of this <see cref="CannotCloseTimeAccountsErrorEntryDto"/>.</param>
        /// <param name="type">The <see cref="ErrorTypeOfErrorHistoryType"/> of this <see cref="CannotCloseTimeAccountsErrorEntryDto"/>.</param>
        protected CannotCloseTimeAccountsErrorEntryDto(ErrorCategoryOfErrorHistoryType category, ErrorTypeOfErrorHistoryType type)
            : base(category, type)
        {
        }

        /// <summary>
        /// Staff entries that could not be closed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<BasicStaffDto> Staff { get; set; }

        /// <summary>
        /// The time account closing date.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Date ClosingDate { get; set; }
    }
}
