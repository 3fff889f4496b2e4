/*
 * Adds no fields; its parameterless constructor only passes the CyclicClosingOfTimeAccounts
 * category and CannotCloseTimeAccountsDueToInternalError type to the base constructor.
 */
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts {
    public class CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto : CannotCloseTimeAccountsErrorEntryDto {
        public CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto()
            : base(ErrorCategoryOfErrorHistoryType.CyclicClosingOfTimeAccounts, ErrorTypeOfErrorHistoryType.CannotCloseTimeAccountsDueToInternalError) {
        }
    }
}
