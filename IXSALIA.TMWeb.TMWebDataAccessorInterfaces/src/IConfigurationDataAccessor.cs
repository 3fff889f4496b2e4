using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Configuration;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface, das alle Methoden enthält, die Zugriff auf die Datenelemente haben.
    /// </summary>
    public interface IConfigurationDataAccessor : ITMWebObservable<ConfigurationChangedEvent>
    {
        /// <summary>
        /// Übernimmt die Einstellungen der LDAP-Synchronisation in die Konfiguration.
        /// </summary>
        /// <param name="ldapConfigurationDto">DTO mit den Einstellungen für die LDAP-Synchronisation.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>DTO mit dem Synchronisations-Token, der von TM im letzten Schritt der Synchronisation gesetzt wurde.</returns>
        Task<LdapConfigurationDto> SaveLdapConfigurationAsync(LdapConfigurationDto ldapConfigurationDto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert das Ldap-Configuration-Dto.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Ldap-Configuration-DTO</returns>
        Task<LdapConfigurationDto> GetLdapConfigurationAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Übernimmt die Einstellungen des Mailversands in die Konfiguration.
        /// </summary>
        /// <param name="mailConfigurationDto">DTO mit den Einstellungen für den E-Mail-Versand.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <param name="changePassword">Gibt an, ob das Passwort geändert werden soll, oder nicht. Durch Übergeben vom <c>null</c>-Wert im
        /// <paramref name="mailConfigurationDto"/> bei der Eigenschaft <c>Password</c> würde sonst wieder ein neues Passwort erzeugt werden.</param>
        /// <returns>DTO mit den Einstellungen für den E-Mail-Versand.</returns>
        Task<MailConfigurationDto> SaveMailConfigurationAsync(MailConfigurationDto mailConfigurationDto, bool changePassword, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert das Mail-Configuration-Dto.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Mail-Configuration-DTO</returns>
        Task<MailConfigurationDto> GetMailConfigurationAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// This flag has a getter and a setter, but unlike the other settings it carries no
        /// description of its own.
        /// </summary>
        Task<bool> IsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// The setter returns a bool. Its shape matches the other setters, which return the stored
        /// value.
        /// </summary>
        Task<bool> SetIsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(bool value, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die konfigurierte Anzahl der abgelaufenen Monate, seit dessen Beginn abgelaufene Zeitkonten automatisch geschlossen werden.
        /// </summary>
        /// <remarks>
        /// Wenn der Wert 0 ist, heißt das, Zeitkonten am Ende des aktuellen Monats automatisch geschlossen werden. 
        /// Wenn der Wert 1 ist, heißt das, Zeitkonten am Ende des Folgemonats abgelaufener Monate automatisch geschlossen werden. 
        /// Bei dem Wert 2 würde dann entsprechend der Übergang abgelaufener Zeitkonten auf gelockte Zeitkonten am Ende des Folgemonats
        /// des abgelaufenen Folgemonates erfolgen.
        /// </remarks>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die konfigurierte Anzahl der abgelaufenen Monate, seit dessen Beginn abgelaufene Zeitkonten automatisch geschlossen werden.</returns>
        Task<int> GetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Legt fest, wie viele Monate nach Beginn des Monats bereist abgelaufene Zeitkonten automatisch geschlossen werden.
        /// <paramref name="amountOfCompletedMonthsForAutoCloseOfTimeAccounts"/> Monate nach Beginn des Monats des Übergangs
        /// von berreits abgelaufenen Monaten werden abgelaufene Zeitkonten automatisch geschlossen.
        /// </summary>
        /// <remarks>
        /// Wenn der Wert 0 ist, heißt das, Zeitkonten am Ende des aktuellen Monats automatisch geschlossen werden. 
        /// Wenn der Wert 1 ist, heißt das, Zeitkonten am Ende des Folgemonats abgelaufener Monate automatisch geschlossen werden. 
        /// Bei dem Wert 2 würde dann entsprechend der Übergang abgelaufener Zeitkonten auf gelockte Zeitkonten am Ende des Folgemonats
        /// des abgelaufenen Folgemonates erfolgen.
        /// </remarks>
        /// <param name="amountOfCompletedMonthsForAutoCloseOfTimeAccounts">Legt fest, wie viele Monate nach Beginn des Monats bereits
        /// abgelaufene Zeitkonten automatisch geschlossen werden.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<int> SetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(int amountOfCompletedMonthsForAutoCloseOfTimeAccounts, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Einstellungen, die bestimmen, wie automatische Neuberechnungen von Zeitsalden ausgelöst werden.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<AutomaticallyRecalculatingTimeBalancesSettingsDto> GetAutomaticallyRecalculatingTimeBalancesSettingsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Übernimmt die Einstellungen, die bestimmen, wie automatische Neuberechnungen von Zeitsalden ausgelöst werden.
        /// </summary>
        /// <param name="settings">Die Einstellungen.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<AutomaticallyRecalculatingTimeBalancesSettingsDto> SetAutomaticallyRecalculatingTimeBalancesSettingsAsync(
            AutomaticallyRecalculatingTimeBalancesSettingsDto settings,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die konfigurierbare Anzahl der Zeitperioden für die Zeiterfassung eines Tages.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<int> GetAmountOfConfigurableWorkingTimePeriodsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Übernimmt die konfigurierbare Anzahl der Zeitperioden für die Zeiterfassung eines Tages.
        /// </summary>
        /// <param name="amount">Die Anzahl.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<int> SetAmountOfConfigurableWorkingTimePeriodsAsync(int amount, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gibt an, ob die Konfiguration der Feiertagsregion angezeigt werden soll.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<bool> IsShowingHolidayRegionConfigurationAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Setzt, ob die Konfiguration der Feiertagsregion angezeigt werden soll.
        /// </summary>
        /// <param name="value"><c>true</c>, wenn die Konfiguration der Feiertagsregion angezeigt werden soll; <c>false</c>, sonst.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<bool> SetIsShowingHolidayRegionConfigurationAsync(bool value, CancellationToken cancellationToken = default);
    }
}
