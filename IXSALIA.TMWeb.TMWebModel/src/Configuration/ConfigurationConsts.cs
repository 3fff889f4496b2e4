/*
 * Names the string keys of configuration settings for LDAP, mail, evaluation and display options.
 * Because they are const, the compiler copies each string into every assembly that uses it, so
 * changing a value means rebuilding those assemblies.
 */
namespace IXSALIA.TMWeb.TMWebModel.Configuration
{
    public static class ConfigurationConsts
    {
        public const string LdapDomain = "LDAP_DOMAIN";

        public const string LdapPort = "LDAP_PORT";

        public const string LdapQueryInterval = "LDAP_QUERY_INTERVAL";

        public const string MailSmtpAddress = "MAIL_SMTP_ADDRESS";

        public const string MailSmtpPort = "MAIL_SMTP_PORT";

        public const string MailSystemAddress = "MAIL_SYSTEM_ADDRESS";

        public const string MailSystemName = "MAIL_SYSTEM_NAME";

        public const string MailUserName = "MAIL_USER_NAME";

        public const string MailPassword = "MAIL_PASSWORD";

        public const string MailUseCredentials = "MAIL_USE_CREDENTIALS";

        public const string EvaluationIsDeviantEvaluationTimeRangeDefinitionConfigurable =
            "EVALUATION_IS_DEVIANT_EVALUATION_TIME_RANGE_DEFINITION_CONFIGURABLE";

        /// <summary>
        /// This key string begins with AMOUNT_OF and lacks the EVALUATION_ prefix that the member
        /// name and its neighbours carry, so search for the string itself.
        /// </summary>
        public const string EvaluationAmountOfCompletedMonthsForAutoCloseOfTimeAccounts =
            "AMOUNT_OF_COMPLETED_MONTHS_FOR_AUTO_CLOSE_OF_TIME_ACCOUNTS";

        public const string EvaluationIsAutomaticallyRecalculationActivated =
            "EVALUATION_IS_AUTOMATICALLY_RECALCULATION_OF_TIME_BALANCES_ACTIVATED";

        public const string EvaluationTimeOfDayAutomaticallyRecalculation =
            "EVALUATION_TIME_OF_DAY_FOR_AUTOMATICALLY_RECALCULATION_OF_TIME_BALANCES";

        public const string AmountOfConfigurableWorkingTimePeriods = "AMOUNT_OF_CONFIGURABLE_WORKING_TIME_PERIODS";

        public const string IsShowingHolidayRegionConfiguration = "IS_SHOWING_HOLIDAY_REGION_CONFIGURATION";
    }
}
