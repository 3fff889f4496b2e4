/*
 * Reads and writes server settings kept as name/value text rows in the ServerConfiguration set,
 * plus a separate set of LDAP organizational units, and converts them to and from DTOs. Each
 * setting-row write goes through ChangeConfigurationAsync, which holds a process-wide semaphore,
 * inserts or updates the row, saves it and then notifies registered observers. Scalar getters
 * first check whether their key exists; if it does not, they write a default through the matching
 * setter and then read and parse the stored text. Composite getters read several keys and fall
 * back to port 389 for LDAP and 25 for SMTP when the stored port is missing or not numeric.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Configuration;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
	public class ConfigurationDataAccessor : BaseDataAccessor, IConfigurationDataAccessor
	{
		/// <summary>
		/// Written as "6" by GetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync the first
		/// time the key is missing.
		/// </summary>
		private const int defaultAmountOfCompletedMonthsForAutoCloseOfTimeAccounts = 6;
		private const int defaultAmountOfConfigurableWorkingTimePeriods = 1;
		private const bool defaultIsShowingHolidayRegionConfiguration = false;

		#region Public Lifecycle

		public ConfigurationDataAccessor(TMWebEntities entities) : base(entities)
		{
			// The observer list belongs to this instance, while the lock used when writing is
			// static and shared by all instances.
			observers = new List<IObserver<ConfigurationChangedEvent>>();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Each ChangeConfigurationAsync call saves and notifies on its own, so the domain, port
		/// and interval are committed one after another before the unit list is touched; an
		/// exception partway through leaves the earlier keys stored. The port goes through the
		/// generic overload and is stored as its decimal text.
		/// </summary>
		public async Task<LdapConfigurationDto> SaveLdapConfigurationAsync(LdapConfigurationDto ldapConfigurationDto, CancellationToken cancellationToken = default)
		{
			await ChangeConfigurationAsync("LDAP_DOMAIN", ldapConfigurationDto.Domain, cancellationToken).ConfigureAwait(false);
			await ChangeConfigurationAsync("LDAP_PORT", ldapConfigurationDto.LdapPort, cancellationToken).ConfigureAwait(false);
			await ChangeConfigurationAsync("LDAP_QUERY_INTERVAL", ldapConfigurationDto.LdapQueryInterval, cancellationToken).ConfigureAwait(false);

			// Replaces the whole unit list: every existing row is marked for removal and the DTO's
			// units are added, so an empty list leaves no units. This part runs outside the
			// semaphore and sends no observer event.
			Entities.LdapOrganizationalUnit.RemoveRange(Entities.LdapOrganizationalUnit);
			foreach (var ou in ldapConfigurationDto.OrganizationalUnits)
			{
				Entities.LdapOrganizationalUnit.Add(new LdapOrganizationalUnitEntity(ou));
			}

			// Commits the unit removals and additions in one save.
			await Entities.SaveChangesAsync(cancellationToken).ConfigureAwait(false);

			// Reads everything back so the caller sees the stored state, including a port parsed
			// back from text.
			return await GetLdapConfigurationAsync(cancellationToken);
		}

		public async Task<LdapConfigurationDto> GetLdapConfigurationAsync(CancellationToken cancellationToken = default)
		{
			var ldapConfigurationDto =
				default(LdapConfigurationDto);

			{
				// One query fetches all three LDAP keys; each value is then picked from the list
				// in memory.
				var ldapConfigurations =
					await Entities.ServerConfiguration
						.Where(c => c.Name.Equals("LDAP_DOMAIN") || c.Name.Equals("LDAP_QUERY_INTERVAL") || c.Name.Equals("LDAP_PORT"))
						.ToListAsync(cancellationToken)
						.ConfigureAwait(false);

				// A missing row gives an empty string, so TryParse fails and the port becomes 389;
				// a stored "636" yields 636, and "abc" yields 389.
				bool portIsParsed = int.TryParse(ldapConfigurations.FirstOrDefault(x => x.Name.Equals("LDAP_PORT"))?.Value ?? string.Empty, out int actualPort);

				ldapConfigurationDto = new LdapConfigurationDto
				{
					Domain = ldapConfigurations
								.FirstOrDefault(x => x.Name.Equals("LDAP_DOMAIN"))?.Value ?? string.Empty,
					LdapPort = portIsParsed ? actualPort : 389,
					LdapQueryInterval = ldapConfigurations.FirstOrDefault(x => x.Name.Equals("LDAP_QUERY_INTERVAL"))?.Value ?? string.Empty,
					OrganizationalUnits = await GetLdapOrganizationalUnits()
				};
			}

			return ldapConfigurationDto;
		}

		/// <summary>
		/// Loads every unit row and maps each through ToDto; this query takes no cancellation
		/// token.
		/// </summary>
		private async Task<IEnumerable<LdapOrganizationalUnitDto>> GetLdapOrganizationalUnits()
		{
			var ldapOrganizationalUnitDtos = new List<LdapOrganizationalUnitDto>();
			foreach (var ou in await Entities.LdapOrganizationalUnit.ToListAsync().ConfigureAwait(false))
			{
				ldapOrganizationalUnitDtos.Add(ou.ToDto());
			}
			return ldapOrganizationalUnitDtos;
		}

		/// <summary>
		/// When changePassword is false the stored password row is left as it is, so a DTO carrying
		/// a blank password does not overwrite it.
		/// </summary>
		public async Task<MailConfigurationDto> SaveMailConfigurationAsync(MailConfigurationDto mailConfigurationDto, bool changePassword, CancellationToken cancellationToken = default)
		{
			await ChangeConfigurationAsync("MAIL_SMTP_ADDRESS", mailConfigurationDto.SmtpServer, cancellationToken).ConfigureAwait(false);
			await ChangeConfigurationAsync("MAIL_SYSTEM_ADDRESS", mailConfigurationDto.SystemMailAddress, cancellationToken).ConfigureAwait(false);
			await ChangeConfigurationAsync("MAIL_SYSTEM_NAME", mailConfigurationDto.SystemMailName, cancellationToken).ConfigureAwait(false);
			await ChangeConfigurationAsync("MAIL_SMTP_PORT", mailConfigurationDto.SmtpPort, cancellationToken).ConfigureAwait(false);
			await ChangeConfigurationAsync("MAIL_USER_NAME", mailConfigurationDto.UserName, cancellationToken).ConfigureAwait(false);
			await ChangeConfigurationAsync("MAIL_USE_CREDENTIALS", mailConfigurationDto.UseCredentials, cancellationToken).ConfigureAwait(false);

			if (changePassword)
			{
				await ChangeConfigurationAsync("MAIL_PASSWORD", mailConfigurationDto.Password, cancellationToken).ConfigureAwait(false);
			}

			await Entities.SaveChangesAsync(cancellationToken).ConfigureAwait(false);

			return await GetMailConfigurationAsync(cancellationToken);
		}

		/// <summary>
		/// Each key is read with its own query; missing keys come back as empty strings rather than
		/// null.
		/// </summary>
		public async Task<MailConfigurationDto> GetMailConfigurationAsync(CancellationToken cancellationToken = default)
		{
			var mailConfigurationDto =
				default(MailConfigurationDto);

			{
				// A missing or non-numeric port fails TryParse and falls back to 25.
				bool parsingOfSmtpPortSuccessful = int.TryParse(await GetConfigurationAsync("MAIL_SMTP_PORT", cancellationToken), out int smtpPort);

				// UseCredentials goes through the converter-based reader, so a missing row yields
				// false and stored "True" yields true.
				mailConfigurationDto = new MailConfigurationDto()
				{
					SmtpServer = await GetConfigurationAsync("MAIL_SMTP_ADDRESS", cancellationToken),
					SmtpPort = parsingOfSmtpPortSuccessful ? smtpPort : 25,
					SystemMailAddress = await GetConfigurationAsync("MAIL_SYSTEM_ADDRESS", cancellationToken),
					SystemMailName = await GetConfigurationAsync("MAIL_SYSTEM_NAME", cancellationToken),
					UserName = await GetConfigurationAsync("MAIL_USER_NAME", cancellationToken),
					Password = await GetConfigurationAsync("MAIL_PASSWORD", cancellationToken),
					UseCredentials = await GetConfigurationAsync<bool>("MAIL_USE_CREDENTIALS", cancellationToken),
				};
			}

			return mailConfigurationDto;
		}

		/// <summary>
		/// On first use the key is written as "False" through the setter, so bool.Parse normally
		/// sees text this class wrote; it throws if the row holds anything other than a boolean
		/// word.
		/// </summary>
		public async Task<bool> IsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(CancellationToken cancellationToken = default)
		{
			bool isConfigurationKeyExisting = await IsConfigurationKeyExistingAsync("EVALUATION_IS_DEVIANT_EVALUATION_TIME_RANGE_DEFINITION_CONFIGURABLE", cancellationToken).ConfigureAwait(false);

			if (!isConfigurationKeyExisting)
			{
				await SetIsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(false, cancellationToken).ConfigureAwait(false);
			}

			string isDeviantEvaluationTimeRangeDefinitionConfigurableAsString = await GetConfigurationAsync("EVALUATION_IS_DEVIANT_EVALUATION_TIME_RANGE_DEFINITION_CONFIGURABLE", cancellationToken);
			return bool.Parse(isDeviantEvaluationTimeRangeDefinitionConfigurableAsString);
		}

		public async Task<bool> SetIsDeviantEvaluationTimeRangeDefinitionConfigurableAsync(bool value, CancellationToken cancellationToken = default)
		{
			// bool.ToString stores "True" or "False", which bool.Parse in the getter accepts.
			await ChangeConfigurationAsync("EVALUATION_IS_DEVIANT_EVALUATION_TIME_RANGE_DEFINITION_CONFIGURABLE", value.ToString(), cancellationToken).ConfigureAwait(false);
			return value;
		}

		/// <summary>
		/// Same ensure-default pattern with 6 months; int.Parse throws if the stored text is not an
		/// integer.
		/// </summary>
		public async Task<int> GetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(CancellationToken cancellationToken = default)
		{
			var isConfigurationExisting = await IsConfigurationKeyExistingAsync("AMOUNT_OF_COMPLETED_MONTHS_FOR_AUTO_CLOSE_OF_TIME_ACCOUNTS", cancellationToken).ConfigureAwait(false);
			if (!isConfigurationExisting)
			{
				await SetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(defaultAmountOfCompletedMonthsForAutoCloseOfTimeAccounts, cancellationToken).ConfigureAwait(false);
			}

			var amountOfCompletedMonthsForAutoCloseOfTimeAccounts =
				await GetConfigurationAsync("AMOUNT_OF_COMPLETED_MONTHS_FOR_AUTO_CLOSE_OF_TIME_ACCOUNTS", cancellationToken);

			return int.Parse(amountOfCompletedMonthsForAutoCloseOfTimeAccounts);
		}

		public async Task<int> SetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(int amountOfCompletedMonthsForAutoCloseOfTimeAccounts, CancellationToken cancellationToken = default)
		{
			await ChangeConfigurationAsync("AMOUNT_OF_COMPLETED_MONTHS_FOR_AUTO_CLOSE_OF_TIME_ACCOUNTS", amountOfCompletedMonthsForAutoCloseOfTimeAccounts.ToString(), cancellationToken).ConfigureAwait(false);
			return amountOfCompletedMonthsForAutoCloseOfTimeAccounts;
		}

		/// <summary>
		/// Only the time-of-day key is checked, so this relies on both keys being written together,
		/// as the setter does; bool.Parse would throw on an empty activated value.
		/// </summary>
		public async Task<AutomaticallyRecalculatingTimeBalancesSettingsDto> GetAutomaticallyRecalculatingTimeBalancesSettingsAsync(CancellationToken cancellationToken = default)
		{
			var isDataExisting = await IsConfigurationKeyExistingAsync("EVALUATION_TIME_OF_DAY_FOR_AUTOMATICALLY_RECALCULATION_OF_TIME_BALANCES", cancellationToken).ConfigureAwait(false);
			if (!isDataExisting)
			{
				// The getter and setter call each other, but the recursion ends: the setter writes
				// the time-of-day key (as an empty string), so the getter's existence check then
				// succeeds.
				await SetAutomaticallyRecalculatingTimeBalancesSettingsAsync(new AutomaticallyRecalculatingTimeBalancesSettingsDto() { IsActivated = false, TimeOfDay = null }, cancellationToken).ConfigureAwait(false);
			}

			var rawIsActivated = await GetConfigurationAsync("EVALUATION_IS_AUTOMATICALLY_RECALCULATION_OF_TIME_BALANCES_ACTIVATED", cancellationToken).ConfigureAwait(false);
			var rawTimeOfDay = await GetConfigurationAsync("EVALUATION_TIME_OF_DAY_FOR_AUTOMATICALLY_RECALCULATION_OF_TIME_BALANCES", cancellationToken).ConfigureAwait(false);

			// TimeOfDay is stored as a tick count; for 02:30, 9000 seconds times 10,000,000 ticks
			// gives "90000000000", while an empty value maps back to null.
			var settings = new AutomaticallyRecalculatingTimeBalancesSettingsDto()
			{
				IsActivated = bool.Parse(rawIsActivated),
				TimeOfDay = string.IsNullOrEmpty(rawTimeOfDay) ? (TimeSpan?)null : TimeSpan.FromTicks(long.Parse(rawTimeOfDay))
			};

			return settings;
		}

		public async Task<AutomaticallyRecalculatingTimeBalancesSettingsDto> SetAutomaticallyRecalculatingTimeBalancesSettingsAsync(AutomaticallyRecalculatingTimeBalancesSettingsDto settings, CancellationToken cancellationToken = default)
		{
			await ChangeConfigurationAsync("EVALUATION_IS_AUTOMATICALLY_RECALCULATION_OF_TIME_BALANCES_ACTIVATED", settings.IsActivated.ToString(), cancellationToken).ConfigureAwait(false);
			// A null TimeOfDay is stored as an empty string, which the getter turns back into
			// null.
			await ChangeConfigurationAsync("EVALUATION_TIME_OF_DAY_FOR_AUTOMATICALLY_RECALCULATION_OF_TIME_BALANCES", settings.TimeOfDay.HasValue ? settings.TimeOfDay.Value.Ticks.ToString() : string.Empty, cancellationToken).ConfigureAwait(false);

			return await GetAutomaticallyRecalculatingTimeBalancesSettingsAsync(cancellationToken);
		}

		/// <summary>
		/// Ensure-default pattern again, seeding 1 when the key is missing before parsing with
		/// int.Parse.
		/// </summary>
		public async Task<int> GetAmountOfConfigurableWorkingTimePeriodsAsync(CancellationToken cancellationToken = default)
		{
			var isConfigurationExisting = await IsConfigurationKeyExistingAsync("AMOUNT_OF_CONFIGURABLE_WORKING_TIME_PERIODS", cancellationToken).ConfigureAwait(false);
			if (!isConfigurationExisting)
			{
				await SetAmountOfConfigurableWorkingTimePeriodsAsync(defaultAmountOfConfigurableWorkingTimePeriods, cancellationToken).ConfigureAwait(false);
			}

			var amountOfConfigurableWorkingTimePeriods =
				await GetConfigurationAsync("AMOUNT_OF_CONFIGURABLE_WORKING_TIME_PERIODS", cancellationToken);

			return int.Parse(amountOfConfigurableWorkingTimePeriods);
		}

		public async Task<int> SetAmountOfConfigurableWorkingTimePeriodsAsync(int amount, CancellationToken cancellationToken = default)
		{
			await ChangeConfigurationAsync("AMOUNT_OF_CONFIGURABLE_WORKING_TIME_PERIODS", amount.ToString(), cancellationToken).ConfigureAwait(false);
			return amount;
		}

		/// <summary>
		/// Unlike the other getters, the default is returned straight from the setter instead of
		/// being read back.
		/// </summary>
		public async Task<bool> IsShowingHolidayRegionConfigurationAsync(CancellationToken cancellationToken = default)
		{
			var isConfigurationExisting = await IsConfigurationKeyExistingAsync("IS_SHOWING_HOLIDAY_REGION_CONFIGURATION", cancellationToken).ConfigureAwait(false);
			if (isConfigurationExisting)
			{
				var isConfiguration = await GetConfigurationAsync("IS_SHOWING_HOLIDAY_REGION_CONFIGURATION", cancellationToken);
				return bool.Parse(isConfiguration);
			}

			return await SetIsShowingHolidayRegionConfigurationAsync(defaultIsShowingHolidayRegionConfiguration, cancellationToken);
		}

		public async Task<bool> SetIsShowingHolidayRegionConfigurationAsync(bool value, CancellationToken cancellationToken = default)
		{
			await ChangeConfigurationAsync("IS_SHOWING_HOLIDAY_REGION_CONFIGURATION", value.ToString(), cancellationToken).ConfigureAwait(false);
			return value;
		}

		#endregion

		#region Observer Pattern

		private readonly IList<IObserver<ConfigurationChangedEvent>> observers;

		/// <summary>
		/// Each element goes through Subscribe, so duplicates are skipped there as well.
		/// </summary>
		public void SubscribeMany(IObserver<ConfigurationChangedEvent>[] observers)
		{
			foreach (IObserver<ConfigurationChangedEvent> observer in observers)
			{
				Subscribe(observer);
			}
		}

		/// <summary>
		/// A repeated observer is not added twice, but a new Unsubscriber over the same shared list
		/// is still returned.
		/// </summary>
		public IDisposable Subscribe(IObserver<ConfigurationChangedEvent> observer)
		{
			if (!observers.Contains(observer))
			{
				observers.Add(observer);
			}

			return new Unsubscriber<ConfigurationChangedEvent>(observers, observer);
		}

		/// <summary>
		/// Called by ChangeConfigurationAsync after a successful save, so the Edited event carries
		/// the value just committed. The same event instance goes to every observer, and each
		/// OnNext call is handed to DefaultTaskScheduler.StartNew with a descriptive label.
		/// </summary>
		public void InformSubscribers(string key, string value)
		{
			var changedEvent = new ConfigurationChangedEvent(ChangedEventType.Edited, new ConfigurationChangeDto(key, value));

			foreach (IObserver<ConfigurationChangedEvent> observer in observers)
			{
				DefaultTaskScheduler.StartNew(() => { observer.OnNext(changedEvent); }, "observer pattern for configuration change");
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Inserts or updates one setting row, saves it at once and notifies observers, all while
		/// holding the static semaphore so that concurrent writers from any instance cannot both
		/// insert the same new key.
		/// </summary>
		private async Task ChangeConfigurationAsync(string key, string value, CancellationToken cancellationToken = default)
		{
			// Awaited before the try block so that a cancelled wait does not reach the finally and
			// release a slot it never took.
			await locker.WaitAsync(cancellationToken);
			try
			{
				// SingleOrDefaultAsync throws if two rows share the same name.
				var configurationEntity = await Entities.ServerConfiguration.SingleOrDefaultAsync(c => c.Name == key, cancellationToken);

				if (configurationEntity == null)
				{
					// The type is fully qualified because a namespace named Configuration is
					// imported as well.
					configurationEntity = new TMWebEntityModel.Configuration() { Name = key };
					Entities.ServerConfiguration.Add(configurationEntity);
				}

				configurationEntity.Value = value;
				await Entities.SaveChangesAsync(cancellationToken);

				// Notification happens after the save, so observers only hear about values that
				// reached the database.
				InformSubscribers(key, value);
			}
			finally
			{
				locker.Release();
			}
		}

		/// <summary>
		/// Stores value.ToString(): an int 587 becomes "587" and a bool true becomes "True"; a null
		/// value throws here before the lock is taken.
		/// </summary>
		private Task ChangeConfigurationAsync<T>(string key, T value, CancellationToken cancellationToken = default)
		{
			return ChangeConfigurationAsync(key, value.ToString(), cancellationToken);
		}

		/// <summary>
		/// A no-tracking read, so the returned text is not affected by entities the context is
		/// tracking; a missing row yields an empty string.
		/// </summary>
		private async Task<string> GetConfigurationAsync(string key, CancellationToken cancellationToken = default)
		{
			var configurationEntity = await Entities.ServerConfiguration
				.AsNoTracking()
				.FirstOrDefaultAsync(c => c.Name == key, cancellationToken);

			return configurationEntity != null ? configurationEntity.Value : string.Empty;
		}

		private async Task<T> GetConfigurationAsync<T>(string key, CancellationToken cancellationToken = default)
		{
			var result =
				default(T);

			// The TypeDescriptor converter parses the stored text into T, for example "True" into
			// a bool.
			var converter = TypeDescriptor.GetConverter(typeof(T));
			if (converter != null)
			{
				var configurationValue = await Entities.ServerConfiguration
					.AsNoTracking()
					.FirstOrDefaultAsync(c => c.Name == key, cancellationToken);

				// A missing row yields default(T), such as false for bool or 0 for int.
				result = configurationValue == null ? default(T) : (T)converter.ConvertFromString(configurationValue.Value);
			}

			return result;
		}

		/// <summary>
		/// Checks only that a row exists; its value may still be empty.
		/// </summary>
		private Task<bool> IsConfigurationKeyExistingAsync(string key, CancellationToken cancellationToken = default)
		{
			return Entities.ServerConfiguration.AnyAsync(x => x.Name == key, cancellationToken);
		}

		#endregion

		/// <summary>
		/// Initial count 1 lets one ChangeConfigurationAsync run at a time across all instances in
		/// the process.
		/// </summary>
		private static readonly SemaphoreSlim locker = new SemaphoreSlim(1);
	}
}
