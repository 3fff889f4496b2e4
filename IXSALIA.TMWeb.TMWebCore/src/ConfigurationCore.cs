/*
 * Application-level configuration service between callers and the configuration data accessor. For
 * LDAP, it refuses a save that would clear the domain while an LDAP user is assigned, and it
 * attaches the current assignment flag to returned settings. For mail, it encrypts the password
 * before saving and decrypts it after loading, through the crypto core. The auto-close month count
 * and the recalculation time of day are range-checked before they are stored. The remaining
 * getters and setters pass their values and the cancellation token straight to the data accessor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.Configuration;
using IXSALIA.TMWeb.TMWebException.Ldap;
using IXSALIA.TMWeb.TMWebModel.Configuration;

namespace IXSALIA.TMWeb.TMWebCore {
    [SuppressMessage("ReSharper", "ConsiderUsingConfigureAwait")]
    public class ConfigurationCore : IConfigurationCore {
        /// <summary>
        /// Inclusive bounds for the auto-close month count: 2 through 6 are accepted.
        /// </summary>
        private const int minAmountOfCompletedMonthsForAutoCloseOfTimeAccounts = 2;
        private const int maxAmountOfCompletedMonthsForAutoCloseOfTimeAccounts = 6;
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ConfigurationCore>();
        private readonly IConfigurationDataAccessor configurationDataAccessor;
        private readonly ICryptoCore cryptoCore;
        private readonly IUserCore userCore;

        public ConfigurationCore(IConfigurationDataAccessor configurationDataAccessor, ICryptoCore cryptoCore,
            IUserCore userCore) {
            this.configurationDataAccessor = configurationDataAccessor;
            this.cryptoCore = cryptoCore;
            this.userCore = userCore;
        }

        public async Task<LdapConfigurationDto> SaveLdapConfigurationAsync(LdapConfigurationDto ldapConfigurationDto,
            CancellationToken cancellationToken = new CancellationToken()) {
            CheckUtils.EnsureNotNull(ldapConfigurationDto);

            // The assignment flag is read before saving and is reused for both the check and the
            // returned DTO.
            bool isLdapUserAlreadyAssigned = await userCore.IsLdapUserAlreadyAssignedAsync(cancellationToken);
            // A save is refused only when the domain is null or empty and an LDAP user is already
            // assigned. A save with a non-empty domain is always allowed, and so is clearing the
            // domain when no user is assigned.
            bool changeLdapConfigurationSaveIsNotPossible =
                string.IsNullOrEmpty(ldapConfigurationDto.Domain) && isLdapUserAlreadyAssigned;
            if (changeLdapConfigurationSaveIsNotPossible) {
                throw new LdapUserAlreadyAssignedException();
            }

            LdapConfigurationDto savedLdapConfigurationDto =
                await configurationDataAccessor.SaveLdapConfigurationAsync(ldapConfigurationDto, cancellationToken);
            // The flag reflects the state read before the save, not a fresh query.
            savedLdapConfigurationDto.IsLdapUserAlreadyAssigned = isLdapUserAlreadyAssigned;
            return savedLdapConfigurationDto;
        }

        public async Task<LdapConfigurationDto> GetLdapConfigurationAsync(
            CancellationToken cancellationToken = new CancellationToken()) {
            LdapConfigurationDto ldapConfigurationDto =
                await configurationDataAccessor.GetLdapConfigurationAsync(cancellationToken);
            // The assignment flag is not stored with the configuration, so it is looked up on
            // every read.
            ldapConfigurationDto.IsLdapUserAlreadyAssigned =
                await userCore.IsLdapUserAlreadyAssignedAsync(cancellationToken);
            return ldapConfigurationDto;
        }

        public async Task<bool> IsLdapConfiguredAsync(CancellationToken cancellationToken = new CancellationToken()) {
            LdapConfigurationDto ldapConfigurationDto =
                await configurationDataAccessor.GetLdapConfigurationAsync(cancellationToken);
            // Both parts are required: a domain of "x" with port 0 counts as not configured, as
            // does port 389 with an empty domain.
            bool isLdapConfigured = !string.IsNullOrEmpty(ldapConfigurationDto.Domain) &&
                                    ldapConfigurationDto.LdapPort > 0;
            return isLdapConfigured;
        }

        public Task<MailConfigurationDto> SaveMailConfigurationAsync(MailConfigurationDto mailConfigurationDto,
            bool changePassword, CancellationToken cancellationToken = new CancellationToken()) {
            CheckUtils.EnsureNotNull(mailConfigurationDto);
            // A null password is passed on unencrypted. The changePassword flag is forwarded
            // unchanged for the data accessor to interpret.
            if (mailConfigurationDto.Password != null) {
                try {
                    // Encryption overwrites the password on the caller's DTO itself, so after this
                    // call the caller's object holds the encrypted value.
                    mailConfigurationDto.Password = cryptoCore.Encrypt(mailConfigurationDto.Password);
                } catch (Exception ex) {
                    logger.Error("could not encrypt mail password", ex);
                    // The failure is logged and rethrown with its stack trace, and the save below
                    // is never reached.
                    throw;
                }
            }

            return configurationDataAccessor.SaveMailConfigurationAsync(mailConfigurationDto, changePassword,
                cancellationToken);
        }

        public async Task<MailConfigurationDto> GetMailConfigurationAsync(
            CancellationToken cancellationToken = new CancellationToken()) {
            MailConfigurationDto mailConfiguration =
                await configurationDataAccessor.GetMailConfigurationAsync(cancellationToken);
            // Null or empty stored passwords skip decryption and are returned as stored.
            if (!string.IsNullOrEmpty(mailConfiguration.Password)) {
                try {
                    mailConfiguration.Password =
                        await cryptoCore.DecryptAsync(mailConfiguration.Password, cancellationToken);
                } catch (Exception ex) {
                    // A decryption failure is only logged. The DTO is still returned, with its
                    // password left as the stored, encrypted value.
                    logger.Error("could not decrypt mail password", ex);
                }
            }

            return mailConfiguration;
        }

        public Task<bool> IsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(
            CancellationToken cancellationToken = new CancellationToken()) {
            return configurationDataAccessor.IsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(
                cancellationToken);
        }

        public Task<bool> SetIsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(bool value,
            CancellationToken cancellationToken = new CancellationToken()) {
            return configurationDataAccessor.SetIsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(
                value, cancellationToken);
        }

        public Task<int> GetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(
            CancellationToken cancellationToken = new CancellationToken()) {
            return configurationDataAccessor.GetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(
                cancellationToken);
        }

        public Task<int> SetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(
            int amountOfCompletedMonthsForAutoCloseOfTimeAccounts,
            CancellationToken cancellationToken = new CancellationToken()) {
            // For example, 1 and 7 are rejected, while 2, 4 and 6 are passed on to the data
            // accessor.
            bool isAmountOfCompletedMonthsForAutoCloseOfTimeAccountsInvalid =
                amountOfCompletedMonthsForAutoCloseOfTimeAccounts <
                minAmountOfCompletedMonthsForAutoCloseOfTimeAccounts
                || amountOfCompletedMonthsForAutoCloseOfTimeAccounts >
                maxAmountOfCompletedMonthsForAutoCloseOfTimeAccounts;
            if (isAmountOfCompletedMonthsForAutoCloseOfTimeAccountsInvalid) {
                throw new ValueForConfigurationKeyIsInvalidException();
            }

            return configurationDataAccessor.SetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(
                amountOfCompletedMonthsForAutoCloseOfTimeAccounts, cancellationToken);
        }

        public Task<AutomaticallyRecalculatingTimeBalancesSettingsDto>
            GetAutomaticallyRecalculatingTimeBalancesSettingsAsync(
                CancellationToken cancellationToken = new CancellationToken()) {
            return configurationDataAccessor.GetAutomaticallyRecalculatingTimeBalancesSettingsAsync(
                cancellationToken);
        }

        public Task<AutomaticallyRecalculatingTimeBalancesSettingsDto>
            SetAutomaticallyRecalculatingTimeBalancesSettingsAsync(
                AutomaticallyRecalculatingTimeBalancesSettingsDto settings,
                CancellationToken cancellationToken = new CancellationToken()) {
            CheckUtils.EnsureNotNull(settings);
            // Time-of-day checks apply only when the feature is activated; deactivated settings
            // are saved whatever their TimeOfDay holds.
            if (settings.IsActivated) {
                if (settings.TimeOfDay == null) {
                    throw new ValueForConfigurationKeyIsMissingException();
                } else {
                    TimeSpan date = settings.TimeOfDay.Value;
                    // Accepted range is from 00:00 up to but not including 24:00. For example,
                    // 23:59 passes, while exactly 24 hours or any negative span throws.
                    if (date < TimeSpan.Zero || date >= TimeSpan.FromHours(24)) {
                        throw new ValueForConfigurationKeyIsInvalidException();
                    }
                }
            }

            return configurationDataAccessor.SetAutomaticallyRecalculatingTimeBalancesSettingsAsync(settings,
                cancellationToken);
        }

        public Task<int> GetAmountOfConfigurableWorkingTimePeriodsAsync(
            CancellationToken cancellationToken = new CancellationToken()) {
            return configurationDataAccessor.GetAmountOfConfigurableWorkingTimePeriodsAsync(cancellationToken);
        }

        public Task<int> SetAmountOfConfigurableWorkingTimePeriodsAsync(int amount,
            CancellationToken cancellationToken = new CancellationToken()) {
            return configurationDataAccessor.SetAmountOfConfigurableWorkingTimePeriodsAsync(
                amount, cancellationToken);
        }

        public Task<bool> IsShowingHolidayRegionConfigurationAsync(
            CancellationToken cancellationToken = new CancellationToken()) {
            return configurationDataAccessor.IsShowingHolidayRegionConfigurationAsync(cancellationToken);
        }

        public Task<bool> SetIsShowingHolidayRegionConfigurationAsync(
            bool value, CancellationToken cancellationToken = new CancellationToken()) {
            return configurationDataAccessor.SetIsShowingHolidayRegionConfigurationAsync(value, cancellationToken);
        }
    }
}
