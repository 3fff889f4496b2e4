using System;

namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis
{
	/// <summary>
	/// Defines Action to execute when a SystemDiagnosis event occurs
	/// </summary>
	public class SystemDiagnosisChangedEvent
		: DtoChangedEvent<SystemDiagnosisDto>
	{
		/// <summary>
		/// Initializes new instance of <see cref="SystemDiagnosisChangedEvent"/>.
		/// </summary>
		/// <param name="changedEvent"><see cref="ChangedEventType"/>.</param>
		/// <param name="dto"><see cref="SystemDiagnosisDto"/>.</param>
		/// <param name="userId">id of user that starts a new system diagnosis.</param>
		public SystemDiagnosisChangedEvent(
			ChangedEventType changedEvent,
			SystemDiagnosisDto dto,
			long userId)
			: base(changedEvent, dto)
		{
			// Only the user id is kept here; the event type and dto go to the base.
			UserId = userId;
		}

		/// <summary>
		/// Initializes new instance of <see cref="SystemDiagnosisChangedEvent"/>.
		/// </summary>
		/// <param name="dto"><see cref="SystemDiagnosisDto"/>.</param>
		/// <param name="userId">id of user that starts a new system diagnosis.</param>
		public SystemDiagnosisChangedEvent(
			SystemDiagnosisDto dto,
			long userId)
			: this(ChangedEventType.Edited, dto, userId)
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="SystemDiagnosisChangedEvent"/>.
		/// </summary>
		/// <param name="changedEvent"><see cref="ChangedEventType"/>.</param>
		/// <param name="userId">id of user that starts a new system diagnosis.</param>
		public SystemDiagnosisChangedEvent(
			ChangedEventType changedEvent,
			long userId)
			: this(changedEvent, dto: null, userId: userId)
		{
		}

		/// <summary>
		/// id of user that starts a new system diagnosis.
		/// </summary>
		public long UserId { get; set; }
	}
}
