/*
 * Adds no fields; its constructor only passes the CyclicClosingOfTimeAccounts category and
 * CannotCloseTimeAccountsDueToFaultyConfiguration error type to the base constructor.
 */
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts {
    public class CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto : CannotCloseTimeAccountsErrorEntryDto {
        public CannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryDto()
            : base(ErrorCategoryOfErrorHistoryType.CyclicClosingOfTimeAccounts, ErrorTypeOfErrorHistoryType.CannotCloseTimeAccountsDueToFaultyConfiguration) {
        }
    }
}
