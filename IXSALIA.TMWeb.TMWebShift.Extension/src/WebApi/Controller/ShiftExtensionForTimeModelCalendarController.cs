/*
 * Fills a time model calendar binding model with the shift data behind each evaluated working day.
 * Extend first lists the working day definitions, then builds one deduplicated list for each shift
 * category: schedules, groups, sequence definitions and daily shift schedules. It appends daily
 * work schedules reached through shift schedules to any already present, and finally writes the
 * matching category Ids onto each working day by date. Settings is null-checked but not otherwise
 * read here.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar;
using IXSALIA.TMWeb.TMWebApi.Controllers.TimeModelCalendar;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.Controller
{
    public class ShiftExtensionForTimeModelCalendarController : IShiftExtensionForTimeModelCalendarController
    {
        public void Extend(
            TimeModelCalendarSettingsBindingModel settings,
            TimeModelCalendarBindingModel bindingModel,
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays)
        {
            CheckUtils.EnsureNotNull(settings, bindingModel);

            // Materialized once so the category queries below don't re-read evaluatedWorkingDays;
            // that sequence is still enumerated again for each working day in the loop.
            var workingDayDefinitions = evaluatedWorkingDays
                .Select(x => x.WorkingDayDefinition)
                .ToList();

            // Days without a shift schedule are skipped, and Distinct by Id keeps one entry per
            // schedule; for example, five days sharing schedule Id 7 yield a single binding model.
            bindingModel.ShiftSchedules = workingDayDefinitions
                .Select(workingdayDefinition => workingdayDefinition.ShiftSchedule)
                .Where(shiftSchedule => shiftSchedule != null)
                .Distinct((shiftSchedule) => shiftSchedule.Id)
                .Select(dto => new ShiftScheduleForTimeModelCalendarBindingModel(dto))
                .ToList();

            bindingModel.ShiftGroups = workingDayDefinitions
                .Select(workingdayDefinition => workingdayDefinition.ShiftGroup)
                .Where(shiftGroup => shiftGroup != null)
                .Distinct((shiftGroup) => shiftGroup.Id)
                .Select(dto => new ShiftGroupForTimeModelCalendarBindingModel(dto))
                .ToList();

            bindingModel.ShiftSequenceDefinitions = workingDayDefinitions
                .Select(workingdayDefinition => workingdayDefinition.ShiftSequenceDefinition)
                .Where(shiftSequenceDefinition => shiftSequenceDefinition != null)
                .Distinct((shiftSequenceDefinition) => shiftSequenceDefinition.Id)
                .Select(dto => new ShiftSequenceDefinitionForTimeModelCalendarBindingModel(dto))
                .ToList();

            bindingModel.DailyShiftSchedules = workingDayDefinitions
                .Select(workingdayDefinition => workingdayDefinition.DailyShiftSchedule)
                .Where(dailyShiftSchedule => dailyShiftSchedule != null)
                .Distinct((dailyShiftSchedule) => dailyShiftSchedule.Id)
                .Select(dto => new DailyShiftScheduleForTimeModelCalendarBindingModel(dto))
                .ToList();

            var dailyWorkScheduleFromShiftSchedules = workingDayDefinitions
                .Select(workingdayDefinition => workingdayDefinition.WorkScheduleViaShiftSchedule)
                .Where(dailyWorkSchedule => dailyWorkSchedule != null)
                .Distinct((dailyWorkSchedule) => dailyWorkSchedule.Id)
                .Select(dto => new GetDailyWorkScheduleForTimeModelCalendarBindingModel(dto))
                .ToList();
            // A null list is treated as empty, and existing entries stay ahead of the appended
            // ones; no deduplication is done across the two sources.
            bindingModel.DailyWorkSchedules = (bindingModel.DailyWorkSchedules ?? Enumerable.Empty<GetDailyWorkScheduleForTimeModelCalendarBindingModel>())
                .Concat(dailyWorkScheduleFromShiftSchedules)
                .ToList();

            foreach (var workingDay in bindingModel.WorkingDays)
            {
                // Matches on year, month and day only, so any time component on either date is
                // ignored. Every working day needs an evaluated counterpart, because the result is
                // dereferenced on the next line without a null check.
                var workingDayResult = evaluatedWorkingDays.FirstOrDefault((x) => x.Date.Year == workingDay.Date.Year && x.Date.Month == workingDay.Date.Month && x.Date.Day == workingDay.Date.Day);

                workingDay.ShiftScheduleId = workingDayResult.WorkingDayDefinition.ShiftSchedule?.Id;
                workingDay.ShiftGroupId = workingDayResult.WorkingDayDefinition.ShiftGroup?.Id;
                workingDay.ShiftSequenceDefinitionId = workingDayResult.WorkingDayDefinition.ShiftSequenceDefinition?.Id;
                workingDay.DailyShiftScheduleId = workingDayResult.WorkingDayDefinition.DailyShiftSchedule?.Id;
                // The Id comes from RelevantWorkSchedule, not from the
                // WorkScheduleViaShiftSchedule used for the appended list above.
                workingDay.DailyWorkScheduleId = workingDayResult.WorkingDayDefinition.RelevantWorkSchedule?.Id;
            }
        }
    }
}
