/*
 * Holds a daily work schedule that belongs to a shift schedule and converts it in two directions.
 * ToDto maps every setting to its transfer form. Clone builds a fresh entity with the same
 * settings, attached to a given shift schedule. The second constructor fills the entity from an
 * edit DTO by handing it to ImportDto. The schedule fields themselves (times, break lists,
 * settings, working time periods) are inherited from DailyWorkScheduleBase; this class adds only
 * the link to the owning shift schedule and the daily shift schedules tied to it.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day.WorkingTimePeriodViolation;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift
{
	public class DailyWorkScheduleOfShiftScheduleEntity : DailyWorkScheduleBase
	{
		#region Constructors

		/// <summary>
		/// Leaves every property at its default; Clone relies on this constructor and then sets the
		/// copied values through its object initializer.
		/// </summary>
		public DailyWorkScheduleOfShiftScheduleEntity()
		{
		}

		/// <summary>
		/// Sets nothing itself; all state taken from the create-or-edit DTO is applied by
		/// ImportDto.
		/// </summary>
		public DailyWorkScheduleOfShiftScheduleEntity(CreateOrEditDailyWorkScheduleOfShiftScheduleDto dto)
		{
			ImportDto(dto);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The ShiftSchedule navigation and ShiftScheduleId describe the same owner, but Clone sets
		/// only the navigation, so a copy's ShiftScheduleId stays 0 until something fills it.
		/// </summary>
		public virtual ShiftScheduleEntity ShiftSchedule { get; set; }

		public long ShiftScheduleId { get; set; }

		/// <summary>
		/// Daily shift schedules linked to this work schedule; neither ToDto nor Clone reads or
		/// carries this list.
		/// </summary>
		public virtual IList<DailyShiftScheduleEntity> DailyShiftSchedules { get; set; }

		#endregion Properties

		#region Methods (Dto &amp; Copy)

		/// <summary>
		/// A null break list becomes an empty sequence, so DTO consumers always get a break
		/// collection. Nullable values such as CreditedTimeForAbsencesAndHolidays,
		/// MaximumCreditedHoursSettings and ViolationSettings pass through as null. AllocatedTime,
		/// OverallBreakSettings and WorkingTimePeriodConfigurations are converted directly, so they
		/// must be set before this is called. The working time periods are wrapped in a
		/// WorkingTimePeriodsConfigurationsDto built from the mapped list.
		/// </summary>
		public DailyWorkScheduleOfShiftScheduleDto ToDto()
		{
			var dto = new DailyWorkScheduleOfShiftScheduleDto
			{
				AllocatedTime = AllocatedTime.ToTimeSpan(),
				CreditedTimeForAbsencesAndHolidays = CreditedTimeForAbsencesAndHolidays?.ToTimeSpan(),
				DefinedFixedBreaks = DefinedFixedBreaks
					?.Select(b =>
						b.ToDto())
						.ToList() ?? Enumerable.Empty<FixedBreakDefinitionDto>(),
				DefinedFlexibleBreaks = DefinedFlexibleBreaks
					?.Select(b =>
						b.ToDto())
						.ToList() ?? Enumerable.Empty<FlexibleBreakDefinitionDto>(),
				DefinedWorkingDayBreaks = DefinedWorkingDayBreaks
					?.Select(b =>
						b.ToDto())
						.ToList() ?? Enumerable.Empty<WorkingDayBreakDefinitionDto>(),
				DefinedWorkingHoursDependingBreaks = DefinedWorkingHoursDependingBreaks
					?.Select(b => 
						b.ToDto())
						.ToList() ?? Enumerable.Empty<WorkingTimeDependingBreakDefinitionDto>(),
				Id = Id,
				IsEvaluatingOnNonWorkingDay = IsEvaluatingOnNonWorkingDay,
				IsWorkingDay = IsWorkingDay,
				MaximumCreditedHoursSettings = MaximumCreditedHoursSettings?.ToDto(),
				Name = Name,
				OverallBreakSettings = OverallBreakSettings.ToDto(),
				ShiftScheduleId = ShiftScheduleId,
				ViolationSettings = ViolationSettings?.ToDto(),
				WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto(WorkingTimePeriodConfigurations
					.Select(x =>
						x.ToDto())
						.ToList())
			};

			return dto;
		}

		/// <summary>
		/// Id is not assigned, so the copy keeps the default. Breaks, maximum credited hours,
		/// overall break settings, violation settings and working time period configurations are
		/// each rebuilt as new instances from the fields listed. Unlike ToDto, a null break list
		/// stays null on the copy instead of becoming empty.
		/// </summary>
		public DailyWorkScheduleOfShiftScheduleEntity Clone(ShiftScheduleEntity shiftScheduleEntity)
		{
			// The owner is checked before anything is built, because the copy is attached to it
			// through ShiftSchedule below.
			CheckUtils.EnsureNotNull(shiftScheduleEntity);

			// ViolationSettings gets a new wrapper, but its CoreTimePeriodSettings and
			// FlexitimePeriodSettings values are assigned as they are rather than rebuilt field by
			// field. The same holds for the booking, flexitime and core time periods of each
			// configuration.
			var dailyWorkScheduleOfShiftScheduleEntityClone = new DailyWorkScheduleOfShiftScheduleEntity
			{
				AllocatedTime = AllocatedTime,
				CreditedTimeForAbsencesAndHolidays = CreditedTimeForAbsencesAndHolidays,
				DefinedFixedBreaks = DefinedFixedBreaks
					?.Select(fixedBreakEntity =>
						new FixedBreakDefinition
						{
							Start = fixedBreakEntity.Start,
							End = fixedBreakEntity.End
						})
						.ToList(),
				DefinedFlexibleBreaks = DefinedFlexibleBreaks
					?.Select(flexibleBreakEntity =>
						new FlexibleBreakDefinition
						{
							Duration = flexibleBreakEntity.Duration,
							End = flexibleBreakEntity.End,
							IsForced = flexibleBreakEntity.IsForced,
							Start = flexibleBreakEntity.Start
						})
						.ToList(),
				DefinedWorkingDayBreaks = DefinedWorkingDayBreaks
					?.Select(definedWorkingDayBreakEntity =>
						new WorkingDayBreakDefinition
						{
							Duration = definedWorkingDayBreakEntity.Duration,
							IsForced = definedWorkingDayBreakEntity.IsForced,
							WorkedHours = definedWorkingDayBreakEntity.WorkedHours
						}).ToList(),
				DefinedWorkingHoursDependingBreaks = DefinedWorkingHoursDependingBreaks
					?.Select(definedWorkingHoursDependingBreakEntity =>
						new WorkingTimeDependingBreakDefinition
						{
							Duration = definedWorkingHoursDependingBreakEntity.Duration,
							IsForced = definedWorkingHoursDependingBreakEntity.IsForced,
							WorkedHours = definedWorkingHoursDependingBreakEntity.WorkedHours
						}).ToList(),
				IsEvaluatingOnNonWorkingDay = IsEvaluatingOnNonWorkingDay,
				IsWorkingDay = IsWorkingDay,
				MaximumCreditedHoursSettings = MaximumCreditedHoursSettings == null
					? null
					: new MaximumCreditedHoursSettings
					{
						IsEnabled = MaximumCreditedHoursSettings.IsEnabled,
						ProcessingType = MaximumCreditedHoursSettings.ProcessingType,
						SourceType = MaximumCreditedHoursSettings.SourceType,
						Value = MaximumCreditedHoursSettings.Value
					},
				Name = Name,
				OverallBreakSettings = OverallBreakSettings == null
					? null
					: new OverallBreakSettings
					{
						IsConsideringAllBreaksForFlexibleBreak = OverallBreakSettings.IsConsideringAllBreaksForFlexibleBreak,
						IsConsideringAllBreaksForWorkingDayBreak = OverallBreakSettings.IsConsideringAllBreaksForWorkingDayBreak,
						IsConsideringAllBreaksForWorkingTimeDependentBreak = OverallBreakSettings.IsConsideringAllBreaksForWorkingTimeDependentBreak
					},
				ShiftSchedule = shiftScheduleEntity,
				ViolationSettings = ViolationSettings == null
					? null
					: new WorkingTimePeriodViolationSettingsOfDailyWorkSchedule
					{
						CoreTimePeriodSettings = ViolationSettings.CoreTimePeriodSettings,
						FlexitimePeriodSettings = ViolationSettings.FlexitimePeriodSettings,
					},
				WorkingTimePeriodConfigurations = WorkingTimePeriodConfigurations
					.Select(dailyWorkScheduleWorkingTimePeriodConfigurationEntity =>
						new DailyWorkScheduleWorkingTimePeriodConfiguration
						{
							BookingTimePeriod = dailyWorkScheduleWorkingTimePeriodConfigurationEntity.BookingTimePeriod,
							FlexitimePeriod = dailyWorkScheduleWorkingTimePeriodConfigurationEntity.FlexitimePeriod,
							CoreTimePeriod = dailyWorkScheduleWorkingTimePeriodConfigurationEntity.CoreTimePeriod
						})
						.ToList()
			};

			return dailyWorkScheduleOfShiftScheduleEntityClone;
		}

		#endregion Methods (Dto &amp; Copy)
	}
}
