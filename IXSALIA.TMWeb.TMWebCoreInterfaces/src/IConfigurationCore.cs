/*
 * Declares asynchronous get and set members for system settings. These cover LDAP and mail
 * settings held as nullable DTOs, two boolean flags, two integer amounts and a non-nullable DTO of
 * time balance recalculation settings. Each setter returns a value of the same type it stores, so
 * a caller gets back the stored form in one call. Every member takes an optional cancellation
 * token. A separate bool query covers whether LDAP is configured.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Configuration;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
  public interface IConfigurationCore
  {
    #region LDAP

    /// <summary>
    /// Both the argument and the result are nullable, so a caller must be ready for a null result
    /// even when it passes a DTO.
    /// </summary>
    Task<LdapConfigurationDto?> SaveLdapConfigurationAsync(
      LdapConfigurationDto? ldapConfigurationDto,
      CancellationToken cancellationToken = default);

    Task<LdapConfigurationDto?> GetLdapConfigurationAsync(
      CancellationToken cancellationToken = default);

    Task<bool> IsLdapConfiguredAsync(
      CancellationToken cancellationToken = default);

    #endregion LDAP

    #region mail configuration

    /// <summary>
    /// This is the only setter here with a second value argument: the changePassword flag is passed
    /// apart from the DTO and not inside it.
    /// </summary>
    Task<MailConfigurationDto?> SaveMailConfigurationAsync(
      MailConfigurationDto? mailConfigurationDto,
      bool changePassword,
      CancellationToken cancellationToken = default);

    Task<MailConfigurationDto?> GetMailConfigurationAsync(
      CancellationToken cancellationToken = default);

    #endregion mail configuration

    #region IsDeviantEvaluationTimeRangeDefinitionConfigurable

    Task<bool> IsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(
      CancellationToken cancellationToken = default);

    Task<bool> SetIsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(
      bool value,
      CancellationToken cancellationToken = default);

    #endregion IsDeviantEvaluationTimeRangeDefinitionConfigurable
    #region AmountOfCompletedMonthsForAutoCloseOfTimeAccounts

    Task<int> GetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(
      CancellationToken cancellationToken = default);

    /// <summary>
    /// The setter returns an int of the same type as its argument. The interface itself sets no
    /// range for the month count, so any limits rest with the implementation.
    /// </summary>
    Task<int> SetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(
      int amountOfCompletedMonthsForAutoCloseOfTimeAccounts,
      CancellationToken cancellationToken = default);

    #endregion AmountOfCompletedMonthsForAutoCloseOfTimeAccounts
    #region AutomaticallyRecalculatingTimeBalancesSettings

    Task<AutomaticallyRecalculatingTimeBalancesSettingsDto> GetAutomaticallyRecalculatingTimeBalancesSettingsAsync(
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Unlike the LDAP and mail pairs, this setter takes and returns a non-nullable DTO.
    /// </summary>
    Task<AutomaticallyRecalculatingTimeBalancesSettingsDto> SetAutomaticallyRecalculatingTimeBalancesSettingsAsync(
      AutomaticallyRecalculatingTimeBalancesSettingsDto settings,
      CancellationToken cancellationToken = default);

    #endregion AutomaticallyRecalculatingTimeBalancesSettings
    #region AmountOfConfigurableWorkingTimePeriods

    Task<int> GetAmountOfConfigurableWorkingTimePeriodsAsync(
      CancellationToken cancellationToken = default);

    Task<int> SetAmountOfConfigurableWorkingTimePeriodsAsync(
      int amount,
      CancellationToken cancellationToken = default);

    #endregion AmountOfConfigurableWorkingTimePeriods
    #region holiday region

    Task<bool> IsShowingHolidayRegionConfigurationAsync(
      CancellationToken cancellationToken = default);

    Task<bool> SetIsShowingHolidayRegionConfigurationAsync(
      bool value,
      CancellationToken cancellationToken = default);

    #endregion holiday region
  }
}
