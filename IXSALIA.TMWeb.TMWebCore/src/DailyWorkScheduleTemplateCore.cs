/*
 * Validates and normalizes daily work schedule templates before passing them to the injected data
 * accessor, and forwards reads, deletes and existence checks to that accessor unchanged. Create
 * and edit first run the validation, which throws on a negative allocated time, invalid breaks or
 * inconsistent working time periods. They then run the normalization, which clears the settings
 * that a non-working day does not use. Working time periods and breaks are given as times of day,
 * so the checks anchor them to a fixed reference date and compare the resulting absolute time
 * frames. Break placement problems are reported as integrity reasons rather than thrown, and the
 * accessor is the only state the class holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebTransaction;
using Itenso.TimePeriod;
using Date = Itenso.TimePeriod.Date;

namespace IXSALIA.TMWeb.TMWebCore
{
    public class DailyWorkScheduleTemplateCore : TransactionCore, IDailyWorkScheduleTemplateCore
    {
        public const int AmountOfWeekdays = 7;

        /// <summary>
        /// Set once in the constructor; every persisting or reading call in this class goes through
        /// it.
        /// </summary>
        private readonly IDailyWorkScheduleTemplateDataAccessor dailyWorkScheduleTemplateDataAccessor;

        public DailyWorkScheduleTemplateCore(IDailyWorkScheduleTemplateDataAccessor dailyWorkScheduleTemplateDataAccessor)
        {
            this.dailyWorkScheduleTemplateDataAccessor = dailyWorkScheduleTemplateDataAccessor;
        }

        /// <summary>
        /// Validation runs on the template as submitted, before adjustment, so a non-working-day
        /// template whose periods or breaks are invalid is rejected even though the adjustment
        /// would later discard them.
        /// </summary>
        public Task<DailyWorkScheduleTemplateDto> CreateDailyWorkScheduleTemplateAsync(DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckIsDailyWorkScheduleTemplateValid(dailyWorkScheduleTemplate);
            AdjustDailyWorkScheduleTemplateToUpdate(dailyWorkScheduleTemplate);

            return dailyWorkScheduleTemplateDataAccessor.CreateDailyWorkScheduleTemplateAsync(dailyWorkScheduleTemplate, cancellationToken);
        }

        public Task<IEnumerable<DailyWorkScheduleTemplateDto>> GetDailyWorkScheduleTemplatesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return dailyWorkScheduleTemplateDataAccessor.GetDailyWorkScheduleTemplatesAsync(cancellationToken);
        }

        public Task<DailyWorkScheduleTemplateDto> GetDailyWorkScheduleTemplateAsync(long dailyWorkScheduleTemplateId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return dailyWorkScheduleTemplateDataAccessor.GetDailyWorkScheduleTemplateAsync(dailyWorkScheduleTemplateId, cancellationToken);
        }

        /// <summary>
        /// Builds a fresh, unsaved template on each call: a working day of 8 hours with no working
        /// time periods, all three consider-all-breaks flags set, and maximum credited hours taken
        /// from the current global evaluation parameters with a zero value.
        /// </summary>
        public DailyWorkScheduleTemplateDto GetDefaultDailyWorkScheduleTemplate()
        {
            return new DailyWorkScheduleTemplateDto
            {
                Name = string.Empty,
                IsWorkingDay = true,
                AllocatedTime = TimeSpan.FromHours(8),
                WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto(),
                OverallBreakSettings = new OverallBreakSettingsDto
                {
                    IsConsideringAllBreaksForFlexibleBreak = true,
                    IsConsideringAllBreaksForWorkingDayBreak = true,
                    IsConsideringAllBreaksForWorkingTimeDependentBreak = true
                },
                MaximumCreditedHoursSettings = new MaximumCreditedHoursSettingsDto
                {
                    SourceType = MaximumCreditedHoursSourceType.CurrentGlobalEvaluationParameters,
                    ProcessingType = MaximumCreditedHoursProcessingType.ConsiderInCalculation,
                    Value = TimeSpan.Zero
                }
            };
        }

        /// <summary>
        /// Same validate-then-adjust order as creation; the accessor receives the template only
        /// after both steps complete without throwing.
        /// </summary>
        public Task<DailyWorkScheduleTemplateDto> EditDailyWorkScheduleTemplateAsync(DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckIsDailyWorkScheduleTemplateValid(dailyWorkScheduleTemplate);
            AdjustDailyWorkScheduleTemplateToUpdate(dailyWorkScheduleTemplate);

            return dailyWorkScheduleTemplateDataAccessor.EditDailyWorkScheduleTemplateAsync(dailyWorkScheduleTemplate, cancellationToken);
        }

        public Task<DailyWorkScheduleTemplateDto> DeleteDailyWorkScheduleTemplateAsync(long dailyWorkScheduleTemplateId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return dailyWorkScheduleTemplateDataAccessor.DeleteDailyWorkScheduleTemplateAsync(dailyWorkScheduleTemplateId, cancellationToken);
        }

        public Task<bool> IsDailyWorkScheduleTemplateExistingAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return dailyWorkScheduleTemplateDataAccessor.IsDailyWorkScheduleTemplateExistingAsync(dailyWorkScheduleId, cancellationToken);
        }

        /// <summary>
        /// The break rules live in the DTO's own AreDefinedBreaksValid; this only exposes them
        /// through the core interface.
        /// </summary>
        public bool AreBreakDefinitionsOfDailyWorkScheduleValid(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule)
        {
            return dailyWorkSchedule.AreDefinedBreaksValid();
        }

        /// <summary>
        /// A configuration passes if it fits either of two 24-hour windows on a fixed reference
        /// date: first midnight to the next midnight, and, only if that fails, noon to noon of the
        /// following day, so a working day whose periods cross midnight can still be accepted.
        /// </summary>
        public bool AreWorkingTimePeriodsValid(WorkingTimePeriodsConfigurationsDto workingTimePeriods)
        {
            CheckUtils.EnsureNotNull(workingTimePeriods);
            // The date only anchors times of day to absolute instants; the same value is used by
            // the break checks further down.
            Date referenceDate = new Date(2015, 6, 1);
            ITimeFrame validityTimePeriod = new TimeFrame(referenceDate.DateTime, referenceDate.DateTime.AddHours(24), IntervalEdge.Open); // working time periods can go over midnight
            var allWorkingTimePeriodsAreValid = AreWorkingTimePeriodsValid(workingTimePeriods, validityTimePeriod);
            if (!allWorkingTimePeriodsAreValid)
            {
                // Noon to noon, hours 12 to 36 counted from the reference date's midnight, so a
                // working day running for example from evening to morning lies inside one window.
                validityTimePeriod = new TimeFrame(referenceDate.DateTime.AddHours(12), referenceDate.DateTime.AddHours(36), IntervalEdge.Open); // working periods day crosses the midnight of two days
                allWorkingTimePeriodsAreValid = AreWorkingTimePeriodsValid(workingTimePeriods, validityTimePeriod);
            }

            return allWorkingTimePeriodsAreValid;
        }

        /// <summary>
        /// Returns false on the first failed rule: the overall span is longer than a day, a single
        /// configuration is inconsistent on its own, or, when there are several configurations,
        /// their spans overlap or they define their period types inconsistently.
        /// </summary>
        private bool AreWorkingTimePeriodsValid(WorkingTimePeriodsConfigurationsDto workingTimePeriods, ITimeFrame validityTimePeriod)
        {
            // Places the configured times of day inside the given window; every following check
            // works on this placed form.
            WorkingTimePeriodsForWorkingDayDto workingTimePeriodsForWorkingDay = workingTimePeriods.GetWorkingTimePeriodsForWorkingDay(validityTimePeriod);
            // The comparison is strict, so a span of exactly 24 hours still passes.
            if (workingTimePeriodsForWorkingDay.GetSpanAsTimeFrameIgnoringAlwaysBookingAllowed().Duration > TimeSpan.FromDays(1))
            {
                return false;
            }

            foreach (SingleWorkingTimePeriodsForWorkingDayDto workingTimePeriodsConfiguration in workingTimePeriodsForWorkingDay)
            {
                if (!IsWorkingTimePeriodsConfigurationsValid(workingTimePeriodsConfiguration))
                {
                    return false;
                }
            }

            // With a single configuration there is nothing to overlap or to be inconsistent with,
            // so only the checks above apply.
            if (workingTimePeriodsForWorkingDay.Count() > 1)
            {
                if (new TimeFrameEnumeration(workingTimePeriodsForWorkingDay.Select(x => x.GetSpanAsTimeFrameIgnoringAlwaysBookingAllowed()), false).HasOverlaps())
                {
                    return false;
                }

                // Booking time periods must be defined on all configurations or on none. For
                // example, two configurations where only one has a booking period make the day
                // invalid.
                bool allBookingTimePeriodsAreDefined = workingTimePeriodsForWorkingDay.All(x => x.IsBookingTimePeriodDefined);
                bool noneBookingTimePeriodsIsDefined = workingTimePeriodsForWorkingDay.All(x => !x.IsBookingTimePeriodDefined);
                bool isBookingTimePeriodProcessingConsistent = allBookingTimePeriodsAreDefined || noneBookingTimePeriodsIsDefined;
                if (!isBookingTimePeriodProcessingConsistent)
                {
                    return false;
                }

                // Flexitime and core time consistency is checked only when no configuration has a
                // booking period; when all of them have one, mixed flexitime or core definitions
                // are accepted here.
                if (noneBookingTimePeriodsIsDefined)
                {
                    bool allFlexitimePeriodsAreDefined = workingTimePeriodsForWorkingDay.All(x => x.IsFlexitimePeriodDefined);
                    bool noneFlexitimePeriodsIsDefined = workingTimePeriodsForWorkingDay.All(x => !x.IsFlexitimePeriodDefined);
                    bool isFlexitimePeriodProcessingConsistent = allFlexitimePeriodsAreDefined || noneFlexitimePeriodsIsDefined;
                    bool allCoreTimePeriodsAreDefined = workingTimePeriodsForWorkingDay.All(x => x.IsCoreTimePeriodDefined);
                    bool noneCoreTimePeriodsIsDefined = workingTimePeriodsForWorkingDay.All(x => !x.IsCoreTimePeriodDefined);
                    bool isCoreTimePeriodProcessingConsistent = allCoreTimePeriodsAreDefined || noneCoreTimePeriodsIsDefined;
                    if (!isFlexitimePeriodProcessingConsistent || !isCoreTimePeriodProcessingConsistent)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Enforces the nesting booking period contains flexitime period contains core time period,
        /// checking each pair only when both of its periods are defined.
        /// </summary>
        private bool IsWorkingTimePeriodsConfigurationsValid(SingleWorkingTimePeriodsForWorkingDayDto workingTimePeriods)
        {
            CheckUtils.EnsureNotNull(workingTimePeriods);

            // cares about the internal consistency at the moment
            if (!workingTimePeriods.IsValid)
            {
                return false;
            }

            if (workingTimePeriods.IsBookingTimePeriodDefined && workingTimePeriods.IsFlexitimePeriodDefined)
            {
                if (!workingTimePeriods.BookingTimePeriod.HasInside(workingTimePeriods.FlexitimePeriod))
                {
                    return false;
                }
            }

            if (workingTimePeriods.IsFlexitimePeriodDefined && workingTimePeriods.IsCoreTimePeriodDefined)
            {
                if (!workingTimePeriods.FlexitimePeriod.HasInside(workingTimePeriods.CoreTimePeriod))
                {
                    return false;
                }
            }

            // Checked separately because the flexitime period may be missing; without this, a core
            // time lying outside the booking period would pass when no flexitime period sits
            // between them.
            if (workingTimePeriods.IsBookingTimePeriodDefined && workingTimePeriods.IsCoreTimePeriodDefined)
            {
                if (!workingTimePeriods.BookingTimePeriod.HasInside(workingTimePeriods.CoreTimePeriod))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure decides which exception is thrown. A
        /// zero allocated time is allowed; only a negative one is rejected.
        /// </summary>
        private void CheckIsDailyWorkScheduleTemplateValid(DailyWorkScheduleTemplateDto template)
        {
            CheckUtils.EnsureNotNull(template);

            if (template.AllocatedTime < TimeSpan.Zero)
            {
                throw new DailyWorkScheduleTemplateNotValidException();
            }

            if (!template.AreDefinedBreaksValid())
            {
                throw new DefinedBreaksAreInvalidException();
            }

            if (!AreWorkingTimePeriodsValid(template.WorkingTimePeriods))
            {
                throw new WorkingTimePeriodsAreInvalidException();
            }
        }

        /// <summary>
        /// Unlike validation this never throws for placement problems; it returns between zero and
        /// two reasons. Missing working time periods give an empty result, and a missing break
        /// collection simply skips its check.
        /// </summary>
        public IEnumerable<BadIntegrityReasonOfDailyWorkScheduleType> GetBadIntegrityReasonsOfDailyWorkScheduleTemplate(DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate)
        {
            CheckUtils.EnsureNotNull(dailyWorkScheduleTemplate);

            if (dailyWorkScheduleTemplate.WorkingTimePeriods == null)
            {
                return Enumerable.Empty<BadIntegrityReasonOfDailyWorkScheduleType>();
            }

            // A fresh list per call, so callers may keep or modify the result without affecting
            // later calls.
            var badIntegrityReasonsOfWorkSchedule = new List<BadIntegrityReasonOfDailyWorkScheduleType>();
            if (dailyWorkScheduleTemplate.DefinedFixedBreaks != null)
            {
                if (!AreFixedBreaksInsideOfBookingTimePeriod(dailyWorkScheduleTemplate.WorkingTimePeriods, dailyWorkScheduleTemplate.DefinedFixedBreaks))
                {
                    badIntegrityReasonsOfWorkSchedule.Add(BadIntegrityReasonOfDailyWorkScheduleType.FixedBreakIsNotInsideOfBookingTimePeriod);
                }
            }

            if (dailyWorkScheduleTemplate.DefinedFlexibleBreaks != null)
            {
                if (!AreFlexibleBreaksInsideOfBookingTimePeriod(dailyWorkScheduleTemplate.WorkingTimePeriods, dailyWorkScheduleTemplate.DefinedFlexibleBreaks))
                {
                    badIntegrityReasonsOfWorkSchedule.Add(BadIntegrityReasonOfDailyWorkScheduleType.FlexibleBreakIsNotInsideOfBookingTimePeriod);
                }
            }

            return badIntegrityReasonsOfWorkSchedule;
        }

        /// <summary>
        /// Returns true when no configuration defines a booking period, since then there is nothing
        /// to be outside of; an empty break collection also returns true.
        /// </summary>
        private bool AreFixedBreaksInsideOfBookingTimePeriod(WorkingTimePeriodsConfigurationsDto workingTimePeriodsConfigurations, IEnumerable<FixedBreakDefinitionDto> fixedBreakDefinition)
        {
            if (!workingTimePeriodsConfigurations.IsAnyBookingTimePeriodDefined)
            {
                return true;
            }

            Date referenceDate = new Date(2015, 6, 1);
            ITimeFrameEnumeration bookingTimeFrames = CalculateBookingTimeFramesForDate(workingTimePeriodsConfigurations, referenceDate);
            List<TimeFrame> breakTimeFrames = new List<TimeFrame>();
            foreach (FixedBreakDefinitionDto fixedBreakDefinitionDto in fixedBreakDefinition)
            {
                // A break whose end is not after its start is taken to end on the following day.
                // For example, 23:30 to 00:30 becomes reference 23:30 to next day 00:30. Equal
                // start and end fall into this branch and yield a full 24-hour frame.
                if (fixedBreakDefinitionDto.Start < fixedBreakDefinitionDto.End)
                {
                    breakTimeFrames.Add(new TimeFrame(referenceDate.DateTime.Add(fixedBreakDefinitionDto.Start.ToTimeSpan()), referenceDate.DateTime.Add(fixedBreakDefinitionDto.End.ToTimeSpan()), IntervalEdge.Open));
                }
                else
                {
                    breakTimeFrames.Add(new TimeFrame(referenceDate.DateTime.Add(fixedBreakDefinitionDto.Start.ToTimeSpan()), referenceDate.DateTime.AddDays(1).Add(fixedBreakDefinitionDto.End.ToTimeSpan()), IntervalEdge.Open));
                }
            }

            foreach (TimeFrame breakTimeFrame in breakTimeFrames)
            {
                // Each break must lie inside one single booking frame; a break that spans two
                // adjacent booking frames is still reported as outside.
                if (!bookingTimeFrames.Any(booking => booking.HasInside(breakTimeFrame)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same rules as the fixed-break check, applied to flexible break definitions: returns true
        /// without any booking period, and each break must fit inside one booking frame.
        /// </summary>
        private bool AreFlexibleBreaksInsideOfBookingTimePeriod(WorkingTimePeriodsConfigurationsDto workingTimePeriodsConfigurations, IEnumerable<FlexibleBreakDefinitionDto> flexibleBreakDefinition)
        {
            if (!workingTimePeriodsConfigurations.IsAnyBookingTimePeriodDefined)
            {
                return true;
            }

            Date referenceDate = new Date(2015, 6, 1);
            ITimeFrameEnumeration bookingTimeFrames = CalculateBookingTimeFramesForDate(workingTimePeriodsConfigurations, referenceDate);
            List<TimeFrame> breakTimeFrames = new List<TimeFrame>();
            foreach (FlexibleBreakDefinitionDto flexibleBreakDefinitionDto in flexibleBreakDefinition)
            {
                // As for fixed breaks, an end not after the start moves the end to the following
                // day.
                if (flexibleBreakDefinitionDto.Start < flexibleBreakDefinitionDto.End)
                {
                    breakTimeFrames.Add(new TimeFrame(referenceDate.DateTime.Add(flexibleBreakDefinitionDto.Start.ToTimeSpan()), referenceDate.DateTime.Add(flexibleBreakDefinitionDto.End.ToTimeSpan()), IntervalEdge.Open));
                }
                else
                {
                    breakTimeFrames.Add(new TimeFrame(referenceDate.DateTime.Add(flexibleBreakDefinitionDto.Start.ToTimeSpan()), referenceDate.DateTime.AddDays(1).Add(flexibleBreakDefinitionDto.End.ToTimeSpan()), IntervalEdge.Open));
                }
            }

            foreach (TimeFrame breakTimeFrame in breakTimeFrames)
            {
                if (!bookingTimeFrames.Any(booking => booking.HasInside(breakTimeFrame)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Produces one frame per configuration, in configuration order, anchored to the given date
        /// so the frames can be compared with break frames built on the same date.
        /// </summary>
        private ITimeFrameEnumeration CalculateBookingTimeFramesForDate(WorkingTimePeriodsConfigurationsDto workingTimePeriodsConfigurations, Date date)
        {
            List<TimeFrame> bookingFrames = new List<TimeFrame>();
            foreach (WorkingTimePeriodsConfigurationDto workingTimePeriodsConfiguration in workingTimePeriodsConfigurations)
            {
                // A configuration without a booking period contributes TimeFrame.Anytime instead
                // of being skipped, so breaks are also tested against that frame.
                if (workingTimePeriodsConfiguration.BookingTimePeriod == null)
                {
                    bookingFrames.Add(TimeFrame.Anytime);
                }
                else
                {
                    // Booking periods rely on their own IsGoingBeyondMidnight flag, while breaks
                    // compare start and end directly. For example, a booking period from 20:00 to
                    // 04:00 becomes reference 20:00 to next day 04:00.
                    if (workingTimePeriodsConfiguration.BookingTimePeriod.IsGoingBeyondMidnight)
                    {
                        bookingFrames.Add(new TimeFrame(date.DateTime.Add(workingTimePeriodsConfiguration.BookingTimePeriod.Start.ToTimeSpan()), date.DateTime.AddDays(1).Add(workingTimePeriodsConfiguration.BookingTimePeriod.End.ToTimeSpan()), IntervalEdge.Open));
                    }
                    else
                    {
                        bookingFrames.Add(new TimeFrame(date.DateTime.Add(workingTimePeriodsConfiguration.BookingTimePeriod.Start.ToTimeSpan()), date.DateTime.Add(workingTimePeriodsConfiguration.BookingTimePeriod.End.ToTimeSpan()), IntervalEdge.Open));
                    }
                }
            }

            return bookingFrames.ToTimeFrameEnumeration(false);
        }

        /// <summary>
        /// Normalizes the template in place before it is stored. Both creation and editing call it
        /// only after validation has succeeded.
        /// </summary>
        private void AdjustDailyWorkScheduleTemplateToUpdate(DailyWorkScheduleTemplateDto dailyWorkScheduleTemplateToUpdate)
        {
            CheckUtils.EnsureNotNull(dailyWorkScheduleTemplateToUpdate);

            // A day that is neither a working day nor evaluated on non-working days keeps no time
            // settings: allocated time, credited time, working time periods, overall break
            // settings and all four break collections are reset to empty values.
            if ((!dailyWorkScheduleTemplateToUpdate.IsWorkingDay) && (!dailyWorkScheduleTemplateToUpdate.IsEvaluatingOnNonWorkingDay))
            {
                dailyWorkScheduleTemplateToUpdate.AllocatedTime = TimeSpan.Zero;
                dailyWorkScheduleTemplateToUpdate.CreditedTimeForAbsencesAndHolidays = null;
                dailyWorkScheduleTemplateToUpdate.WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto();
                dailyWorkScheduleTemplateToUpdate.OverallBreakSettings = new OverallBreakSettingsDto();
                dailyWorkScheduleTemplateToUpdate.DefinedFixedBreaks = Enumerable.Empty<FixedBreakDefinitionDto>();
                dailyWorkScheduleTemplateToUpdate.DefinedFlexibleBreaks = Enumerable.Empty<FlexibleBreakDefinitionDto>();
                dailyWorkScheduleTemplateToUpdate.DefinedWorkingHoursDependingBreaks = Enumerable.Empty<WorkingTimeDependingBreakDefinitionDto>();
                dailyWorkScheduleTemplateToUpdate.DefinedWorkingDayBreaks = Enumerable.Empty<WorkingDayBreakDefinitionDto>();
            }

            // Credited time for absences and holidays is kept only when the allocated time is
            // zero. For example, a working day with 8 hours allocated and 6 hours credited is
            // stored with no credited time, while the same day with 0 hours allocated keeps the 6
            // hours.
            if (dailyWorkScheduleTemplateToUpdate.AllocatedTime != TimeSpan.Zero)
            {
                if (dailyWorkScheduleTemplateToUpdate.CreditedTimeForAbsencesAndHolidays.HasValue)
                {
                    dailyWorkScheduleTemplateToUpdate.CreditedTimeForAbsencesAndHolidays = null;
                }
            }
        }
    }
}
