/*
 * Gives access to the per-user notification settings of the error history by delegating every call
 * to the settings data accessor. No validation, caching or transformation happens here. Each
 * method returns the accessor's task directly, so results and failures are exactly those of the
 * accessor.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Notification;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.ErrorHistory
{
	/// <inheritdoc cref = "IErrorHistoryUserNotificationCore" />
	public class ErrorHistoryUserNotificationCore : IErrorHistoryUserNotificationCore
	{
		/// <summary>
		/// The only dependency. Unlike the change-history services, it is injected directly and not
		/// wrapped in Lazy.
		/// </summary>
		readonly IErrorHistoryUserNotificationSettingsDataAccessor errorHistoryUserNotificationSettingsDataAccessor;



		public ErrorHistoryUserNotificationCore(IErrorHistoryUserNotificationSettingsDataAccessor errorHistoryUserNotificationSettingsDataAccessor)
		{
			this.errorHistoryUserNotificationSettingsDataAccessor = errorHistoryUserNotificationSettingsDataAccessor;
		}

		/// <inheritdoc cref = "GetSettingsForAllUsersAsync(CancellationToken)" />
		public Task<IEnumerable<ErrorHistoryUserNotificationWithEmailSettingsDto>> GetSettingsForAllUsersAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			// Returns the accessor's task unawaited, so no async state machine is added in
			// between.
			return errorHistoryUserNotificationSettingsDataAccessor.GetSettingsForAllUsersAsync(cancellationToken);
		}

		/// <inheritdoc cref = "GetSettingsOfUserAsync(long, CancellationToken)" />
		public Task<ErrorHistoryUserNotificationSettingsDto> GetSettingsOfUserAsync(long userId, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The user Id is passed through without any check on its value.
			return errorHistoryUserNotificationSettingsDataAccessor.GetSettingsOfUserAsync(userId, cancellationToken);
		}

		/// <inheritdoc cref = "UpdateSettingsOfUserAsync(ErrorHistoryUserNotificationSettingsDto, CancellationToken)" />
		public Task<ErrorHistoryUserNotificationSettingsDto> UpdateSettingsOfUserAsync(ErrorHistoryUserNotificationSettingsDto settings, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Settings are forwarded as given, and the returned DTO is whatever the accessor
			// produces after updating.
			return errorHistoryUserNotificationSettingsDataAccessor.UpdateSettingsOfUserAsync(settings, cancellationToken);
		}
	}
}
