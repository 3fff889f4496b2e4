using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Absence;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory.Absence
{
	/// <summary>
	/// A change history entry of an absence: who changed it when and why, and the changed values of the absence.
	/// </summary>
	[DataContract]
	public abstract class ChangeOfAbsenceBindingModel
	{
		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(UserName))]
		public string UserName { get; set; }

		[DataMember(Name = nameof(Timestamp))]
		public DateTimeOffset Timestamp { get; set; }

		[DataMember(Name = nameof(Reason))]
		public ReasonForChangeBindingModel Reason { get; set; }

		[DataMember(Name = nameof(Type))]
		public ChangeTypeWebApi Type { get; set; }

		[DataMember(Name = nameof(AbsenceCause))]
		public ChangeBindingModel<AbsenceCauseOfChangeOfAbsenceBindingModel> AbsenceCause { get; set; }

		[DataMember(Name = nameof(FirstDay))]
		public ChangeBindingModel<DateTime?> FirstDay { get; set; }

		[DataMember(Name = nameof(LastDay))]
		public ChangeBindingModel<DateTime?> LastDay { get; set; }

		[DataMember(Name = nameof(CalculationTypeForAbsenceDuration))]
		public ChangeBindingModel<CalculationForAbsenceDurationTypeWebApi?> CalculationTypeForAbsenceDuration { get; set; }

		[DataMember(Name = nameof(FixedDurationValue))]
		public ChangeBindingModel<TimeSpan?> FixedDurationValue { get; set; }

		[DataMember(Name = nameof(IsOnlyValidAtWorkingDays))]
		public ChangeBindingModel<bool?> IsOnlyValidAtWorkingDays { get; set; }

		[DataMember(Name = nameof(DayEvaluation))]
		public ChangeBindingModel<AbsenceDayEvaluationTypeWebApi?> DayEvaluation { get; set; }

		/// <summary>
		/// A model of the entry with who changed it and when; the absence values are filled by the caller.
		/// </summary>
		protected static T GenerateChangeBindingModel<T>(ChangeHistoryEntryDto changeHistoryEntry) where T : ChangeOfAbsenceBindingModel, new()
		{
			return new T
			{
				Id = changeHistoryEntry.Id,
				UserName = changeHistoryEntry.Who?.UserName,
				Timestamp = changeHistoryEntry.When
			};
		}
	}
}
