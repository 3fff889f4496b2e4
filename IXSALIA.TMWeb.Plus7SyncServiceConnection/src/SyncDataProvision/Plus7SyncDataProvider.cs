/*
 * Builds a per-staff information snapshot for Plus7 sync out of several core services.
 * GetStaffInfoAsync first resolves the current working day from the local clock. It then loads the
 * latest non-deleted bookings before that day and evaluates a short window of working days once.
 * That shared evaluation and booking list feed most of the section builders, while overall, leave
 * and time account data come from their own core calls. Each of the eight sections is built in its
 * own try/catch, so a failing section is logged and left null while the rest are still returned.
 * The initial lookups run outside those guards, so their failures end the whole call.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.Plus7.Model.Dto.Absence;
using IXSALIA.Plus7.Model.Dto.Date;
using IXSALIA.Plus7.Model.Dto.StaffInfo;
using IXSALIA.Plus7.Model.Dto.StaffInfo.BookedWorkingTimes;
using IXSALIA.Plus7.Model.Dto.StaffInfo.CreditedWorkingTimes;
using IXSALIA.Plus7.Model.Dto.StaffInfo.CurrentWorkingDay;
using IXSALIA.Plus7.Model.Dto.StaffInfo.LastWorkingDay;
using IXSALIA.Plus7.Model.Dto.StaffInfo.Leave;
using IXSALIA.Plus7.Model.Dto.StaffInfo.Overall;
using IXSALIA.Plus7.Model.Dto.StaffInfo.PreviousBooking;
using IXSALIA.Plus7.Model.Dto.StaffInfo.TimeAccount;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.Conversion;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Explanation;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.SyncDataProvision
{
    /// <summary>
    /// Holds only the injected core services plus constants, so every call to GetStaffInfoAsync
    /// computes its snapshot afresh with no state carried between calls.
    /// </summary>
    public class Plus7SyncDataProvider : IPlus7SyncDataProvider
    {
        /// <summary>
        /// Days subtracted from the current working day to form the evaluation frame shared by the
        /// booked times, credited times, current day and previous day lookups.
        /// </summary>
        private const int amountOfRelevantPastWorkingDays = 7;
        /// <summary>
        /// Used twice: as the number of bookings fetched before the current working day, and as the
        /// cap on the merged previous-bookings list after current-day bookings are added.
        /// </summary>
        private const int amountOfPreviousTimeBookings = 9;
        /// <summary>
        /// Number of days before the current one reported as credited working times; it can only be
        /// met while it stays below the frame length set by amountOfRelevantPastWorkingDays.
        /// </summary>
        private const int amountOfRelevantPastWorkingDaysForCreditedWorkingTimes = 5;
        private readonly IStaffCore staffCore;
        private readonly IContractAnalysisCore contractAnalysisCore;
        private readonly ILeaveCore leaveCore;
        private readonly ITimeAccountBalanceCore timeAccountBalanceCore;
        private readonly IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore;
        private readonly IGetTimeBookingCore getTimeBookingCore;

        public Plus7SyncDataProvider(IStaffCore staffCore,
            IContractAnalysisCore contractAnalysisCore,
            ILeaveCore leaveCore,
            ITimeAccountBalanceCore timeAccountBalanceCore,
            IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
            IGetTimeBookingCore getTimeBookingCore)
        {
            this.staffCore = staffCore;
            this.contractAnalysisCore = contractAnalysisCore;
            this.leaveCore = leaveCore;
            this.timeAccountBalanceCore = timeAccountBalanceCore;
            this.workingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
            this.getTimeBookingCore = getTimeBookingCore;
        }

        /// <summary>
        /// Returns one StaffInfoSyncDto whose sections are null where their builder threw; the
        /// shared lookups before the first try block are not guarded and propagate their
        /// exceptions.
        /// </summary>
        public async Task<StaffInfoSyncDto> GetStaffInfoAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // The local clock picks the working day via the contract definition, so the result can
            // be a different date than today's calendar date.
            WorkingDayDefinitionDto currentWorkingDayDefinition = await contractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(staffId, DateTime.Now, cancellationToken);
            Date currentWorkingDay = currentWorkingDayDefinition.Date;
            MonthDefinitionDto currentMonthDefinition = await contractAnalysisCore.GetMonthDefinitionOfWorkingDayAsync(currentWorkingDay, staffId, cancellationToken);
            // The year comes from the working day's date, not from DateTime.Now, so leave data
            // follows the working day across a year boundary.
            Eq3Year currentYear = Eq3YearUtils.ToYear(currentWorkingDayDefinition.Date.Year);
            // Fetched once up front because both the previous-bookings section and the
            // last-working-day lookup rely on the same list.
            IEnumerable<TimeBookingDto> timeBookingsBeforeCurrentWorkingDay = await GetTimeBookingsBeforeCurrentWorkingDayAsync(staffId,
                currentWorkingDayDefinition,
                currentWorkingDay,
                cancellationToken);
            // Frame reaching back amountOfRelevantPastWorkingDays days from the current working
            // day; one evaluation of it serves several sections below.
            IDateFrame relevantPastFrame = new DateFrame(currentWorkingDayDefinition.Date, ItensoDateUtils.ReduceDay(currentWorkingDayDefinition.Date, amountOfRelevantPastWorkingDays));
            // Missing go bookings may be generated on the current day, which is why later builders
            // filter out bookings flagged IsGenerated.
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays = await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffId, relevantPastFrame, new OverallWorkingDayCalculationCompositionSettingsDto
            {
                IsGeneratingMissingGoBookingOnCurrentWorkingDay = true
            }, false, cancellationToken);
            // Single throws unless exactly one evaluated day matches the current working day;
            // being unguarded, that aborts the whole call.
            EvaluatedWorkingDayDto evaluationOfCurrentWorkingDay = evaluatedWorkingDays.Single(evaluatedWorkingDay => evaluatedWorkingDay.Date == currentWorkingDay);
            // Also Single, so the call throws unless the frame holds exactly one evaluation for
            // the day before the current working day.
            EvaluatedWorkingDayDto evaluationOfFirstPreviousWorkingDay = evaluatedWorkingDays.Single(evaluatedWorkingDay => evaluatedWorkingDay.Date == ItensoDateUtils.ReduceDay(currentWorkingDay));
            // Yields null when no bookings precede the current working day, and may trigger one
            // extra evaluation outside the frame.
            EvaluatedWorkingDayDto evaluationOfLastWorkingDayWithTimeBookings = await GetEvaluationOfLastPreviousWorkingDayWithTimeBookingsAsync(staffId, evaluatedWorkingDays, timeBookingsBeforeCurrentWorkingDay, cancellationToken);

            // Each section variable starts null and keeps null if its builder throws; the
            // exception is logged with the staff id and processing moves on to the next section.
            OverallStaffInfoSyncDto overallStaffInfo = null;
            try
            {
                overallStaffInfo = await GetOverallStaffInfoForPlus7StaffInfoAsync(staffId, currentWorkingDay, cancellationToken);
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("cannot generate overall staff information as part of the staff info of staff with id {0}", staffId), ex);
            }

            LeaveInformationSyncDto leaveInformation = null;
            try
            {
                leaveInformation = await GetLeaveInformationForPlus7StaffInfoAsync(staffId, currentYear, cancellationToken);
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("cannot generate leave information as part of the staff info of staff with id {0}", staffId), ex);
            }

            TimeAccountInformationSyncDto timeAccountInformation = null;
            try
            {
                // The month definition was resolved before the guards, so a null value surfaces
                // here as an ArgumentNullException that is logged rather than thrown.
                timeAccountInformation = await GetTimeAccountInformationForPlus7StaffInfoAsync(currentMonthDefinition, cancellationToken);
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("cannot generate time account information as part of the staff info of staff with id {0}", staffId), ex);
            }

            BookedWorkingTimesOnWorkingDaysSyncDto bookedWorkingTimesOnWorkingDays = null;
            try
            {
                bookedWorkingTimesOnWorkingDays = GetBookedWorkingTimesOnWorkingDaysSyncInfo(evaluatedWorkingDays);
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("cannot generate booked working times as part of the staff info of staff with id {0}", staffId), ex);
            }

            IEnumerable<PreviousTimeBookingOfStaffSyncDto> previousTimeBookings = null;
            try
            {
                // The current day's evaluation comes from Single and so is never null here.
                previousTimeBookings = GetPreviousTimeBookings(evaluationOfCurrentWorkingDay, timeBookingsBeforeCurrentWorkingDay);
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("cannot generate previous time bookings as part of the staff info of staff with id {0}", staffId), ex);
            }

            CreditedWorkingTimesOnWorkingDaysSyncDto creditedWorkingTimesOnWorkingDays = null;
            try
            {
                creditedWorkingTimesOnWorkingDays = GetCreditedWorkingTimesOnWorkingDaysSyncInfo(evaluatedWorkingDays);
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("cannot generate credited working times as part of the staff info of staff with id {0}", staffId), ex);
            }

            LastWorkingDayEvaluationSyncDto lastWorkingDayEvaluation = null;
            try
            {
                // A null evaluation does not throw here; it produces a DTO with IsValid false and
                // no working day.
                lastWorkingDayEvaluation = GetLastWorkingDayEvaluationSyncInfo(evaluationOfLastWorkingDayWithTimeBookings);
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("cannot generate evaluation of the last working day as part of the staff info of staff with id {0}", staffId), ex);
            }

            CurrentWorkingDayEvaluationSyncDto currentWorkingDayEvaluation = null;
            try
            {
                currentWorkingDayEvaluation = GetCurrentWorkingDayEvaluationSyncInfo(evaluationOfCurrentWorkingDay);
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("cannot generate evaluation of the current working day as part of the staff info of staff with id {0}", staffId), ex);
            }

            // Combines all sections, any of which may be null after a logged failure.
            return new StaffInfoSyncDto
            {
                Overall = overallStaffInfo,
                Leave = leaveInformation,
                TimeAccount = timeAccountInformation,
                BookedWorkingTimes = bookedWorkingTimesOnWorkingDays,
                PreviousTimeBookings = previousTimeBookings,
                CreditedWorkingTimes = creditedWorkingTimesOnWorkingDays,
                LastWorkingDay = lastWorkingDayEvaluation,
                CurrentWorkingDay = currentWorkingDayEvaluation
            };
        }

        /// <summary>
        /// Computes a cutoff just before the current working day and asks for the newest
        /// amountOfPreviousTimeBookings non-deleted bookings up to it.
        /// </summary>
        private async Task<IEnumerable<TimeBookingDto>> GetTimeBookingsBeforeCurrentWorkingDayAsync(long staffId,
            WorkingDayDefinitionDto currentWorkingDayDefinition,
            Date currentWorkingDay,
            CancellationToken cancellationToken = default)
        {
            DateTime timestampOfLastPossibleTimeBooking;
            // For a valid definition, the cutoff is one tick before the adjusted start, so
            // bookings of the current working day are excluded even when that day does not start
            // at midnight. For example, a start of 05:00 gives a cutoff of 04:59:59.9999999.
            if (currentWorkingDayDefinition.IsValid)
            {
                timestampOfLastPossibleTimeBooking = currentWorkingDayDefinition.AdjustedStartOfWorkingDay.AddTicks(-1);
            }
            else
            {
                // Without a valid definition, the cutoff falls back to one tick before midnight of
                // the working day's date.
                timestampOfLastPossibleTimeBooking = currentWorkingDay.DateTime.AddTicks(-1);
            }
            return await getTimeBookingCore.GetLastTimeBookingsOfStaffBeforeTimestampAsync(
                staffId,
                timestampOfLastPossibleTimeBooking,
                amountOfPreviousTimeBookings,
                TimeBookingDeletionStateForFiltering.NotDeleted,
                cancellationToken);
        }

        /// <summary>
        /// Finds the evaluation of the working day that holds the newest booking before the current
        /// day, reusing the frame's evaluations when possible.
        /// </summary>
        private async Task<EvaluatedWorkingDayDto> GetEvaluationOfLastPreviousWorkingDayWithTimeBookingsAsync(long staffId,
            IEnumerable<EvaluatedWorkingDayDto> previouslyEvaluatedWorkingDays,
            IEnumerable<TimeBookingDto> timeBookingsBeforeCurrentWorkingDay,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(previouslyEvaluatedWorkingDays, timeBookingsBeforeCurrentWorkingDay);
            // The newest booking by calculation timestamp decides the day; an empty list means
            // there is no such day, so null is returned.
            TimeBookingDto lastPreviousTimeBooking = timeBookingsBeforeCurrentWorkingDay.OrderByDescending(timeBooking => timeBooking.CalculationTimestamp).FirstOrDefault();
            if (lastPreviousTimeBooking == null)
            {
                return null;
            }
            // Only valid evaluated days are searched, matched by whether their validity period
            // contains the booking's timestamp.
            EvaluatedWorkingDayDto evaluationOfLastWorkingDayWithTimeBookings = previouslyEvaluatedWorkingDays.FirstOrDefault(evaluatedWorkingDay => evaluatedWorkingDay.IsValid && evaluatedWorkingDay.WorkingDayDefinition.ValidityTimePeriod.HasInside(lastPreviousTimeBooking.CalculationTimestamp.DateTime));
            // Taken when the booking falls outside the evaluated frame or inside an invalid day.
            // The booking's working day is then resolved and that single date is evaluated with no
            // settings.
            if (evaluationOfLastWorkingDayWithTimeBookings == null)
            {
                WorkingDayDefinitionDto timestampWorkingDayDefinitionOfLastPreviousTimeBooking = await contractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(staffId, lastPreviousTimeBooking.CalculationTimestamp.DateTime, cancellationToken);
                evaluationOfLastWorkingDayWithTimeBookings = await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffId, timestampWorkingDayDefinitionOfLastPreviousTimeBooking.Date, null, false, cancellationToken);
            }

            return evaluationOfLastWorkingDayWithTimeBookings;
        }

        /// <summary>
        /// Copies identity fields from the staff record and adds the current working day as a sync
        /// date.
        /// </summary>
        private async Task<OverallStaffInfoSyncDto> GetOverallStaffInfoForPlus7StaffInfoAsync(long staffId,
            Date currentWorkingDay,
            CancellationToken cancellationToken = default)
        {
            TMWebModel.Staff.StaffDto staff = await staffCore.GetStaffAsync(staffId, cancellationToken);
            return new OverallStaffInfoSyncDto
            {
                Id = staffId,
                StaffNumber = staff.StaffNumber,
                Surname = staff.Surname,
                Forename = staff.Forename,
                CurrentWorkingDay = Plus7ModelConverting.ToDateForSyncDto(currentWorkingDay)
            };
        }

        /// <summary>
        /// Leave figures are read for the working day's year and mapped by the conversion helper.
        /// </summary>
        private async Task<LeaveInformationSyncDto> GetLeaveInformationForPlus7StaffInfoAsync(long staffId,
            Eq3Year currentYear,
            CancellationToken cancellationToken = default)
        {
            TMWebModel.Leave.StaffLeaveInformationDto staffLeaveInformation = await leaveCore.GetStaffLeaveInformationAsync(staffId, currentYear, cancellationToken);
            return Plus7ModelConverting.ToLeaveInformationForPlus7StaffInfoDto(staffLeaveInformation);
        }

        /// <summary>
        /// Balances the whole month that contains the current working day, using the staff id
        /// carried by the month definition.
        /// </summary>
        private async Task<TimeAccountInformationSyncDto> GetTimeAccountInformationForPlus7StaffInfoAsync(MonthDefinitionDto monthDefinition, CancellationToken cancellationToken = default)
        {
            if (monthDefinition == null)
            {
                throw new ArgumentNullException(nameof(monthDefinition));
            }

            TMWebModel.TimeBalance.TimeBalanceForRangeOfDaysDto timeBalanceForWorkingDays = await timeAccountBalanceCore.GetTimeBalanceForWorkingDaysAsync(monthDefinition.StaffId, monthDefinition.ToDateFrame(), cancellationToken);
            return Plus7ModelConverting.ToTimeAccountInformationForPlus7StaffInfoDto(timeBalanceForWorkingDays);
        }

        /// <summary>
        /// Emits one entry per evaluated day in the frame; invalid days still get an entry, with an
        /// empty list of booked times.
        /// </summary>
        private BookedWorkingTimesOnWorkingDaysSyncDto GetBookedWorkingTimesOnWorkingDaysSyncInfo(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDays);

            IList<BookedWorkingTimesOnWorkingDaySyncDto> bookedWorkingTimesOnWorkingDays = new List<BookedWorkingTimesOnWorkingDaySyncDto>();
            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in evaluatedWorkingDays)
            {
                IList<BookedWorkingTimesSyncDto> bookedWorkingTimes = new List<BookedWorkingTimesSyncDto>();

                if (evaluatedWorkingDay.IsValid)
                {
                    // Each pair side keeps its timestamp only when that booking exists and was not
                    // generated. A null side makes the comparison false, so it stays null.
                    foreach (CalculationTimeBookingPairDto calculationTimeBookingPair in evaluatedWorkingDay.Evaluation.TimeBookingPairs)
                    {
                        DateTimeOffset? startOfBooking = null;
                        if (calculationTimeBookingPair.First?.IsGenerated == false)
                        {
                            startOfBooking = calculationTimeBookingPair.First.CalculationTimestamp;
                        }
                        DateTimeOffset? endOfBooking = null;
                        if (calculationTimeBookingPair.Second?.IsGenerated == false)
                        {
                            endOfBooking = calculationTimeBookingPair.Second.CalculationTimestamp;
                        }
                        // Pairs where both sides are generated or missing are dropped. A real
                        // start with a generated end yields an entry with Start set and End null.
                        if (startOfBooking != null || endOfBooking != null)
                        {
                            bookedWorkingTimes.Add(new BookedWorkingTimesSyncDto
                            {
                                Start = startOfBooking,
                                End = endOfBooking
                            });
                        }
                    }
                }

                bookedWorkingTimesOnWorkingDays.Add(new BookedWorkingTimesOnWorkingDaySyncDto
                {
                    WorkingDay = Plus7ModelConverting.ToDateForSyncDto(evaluatedWorkingDay.Date),
                    BookedWorkingTimes = bookedWorkingTimes
                });
            }

            return new BookedWorkingTimesOnWorkingDaysSyncDto
            {
                WorkingDays = bookedWorkingTimesOnWorkingDays
            };
        }

        /// <summary>
        /// Merges the current day's real bookings with the earlier fetched ones, newest first, and
        /// keeps at most amountOfPreviousTimeBookings.
        /// </summary>
        private IEnumerable<PreviousTimeBookingOfStaffSyncDto> GetPreviousTimeBookings(EvaluatedWorkingDayDto evaluationOfCurrentWorkingDay, IEnumerable<TimeBookingDto> timeBookingsBeforeCurrentWorkingDay)
        {
            CheckUtils.EnsureNotNull(evaluationOfCurrentWorkingDay, timeBookingsBeforeCurrentWorkingDay);

            IList<CalculationTimeBookingDto> previousRelevantTimeBookings = new List<CalculationTimeBookingDto>();
            // An invalid current day contributes no bookings, so only the earlier bookings are
            // listed.
            if (evaluationOfCurrentWorkingDay.IsValid)
            {
                IEnumerable<CalculationTimeBookingDto> relevantTimeBookingsOfCurrentWorkingDay = evaluationOfCurrentWorkingDay
                    .Evaluation
                    .TimeBookingPairs
                    .SelectMany(timeBookingPair => timeBookingPair.TimeBookings)
                    .Where(timeBooking => !timeBooking.IsGenerated);
                previousRelevantTimeBookings.AddRange(relevantTimeBookingsOfCurrentWorkingDay);
            }
            previousRelevantTimeBookings.AddRange(timeBookingsBeforeCurrentWorkingDay);
            // Sorting after the merge interleaves both sources by timestamp. For example, 4
            // current-day bookings plus 9 earlier ones give 13, of which the 4 current ones and
            // the 5 newest earlier ones remain.
            return previousRelevantTimeBookings
                .OrderByDescending(timeBooking => timeBooking.CalculationTimestamp)
                .Take(amountOfPreviousTimeBookings)
                .Select(timeBooking => Plus7ModelConverting.ToPreviousTimeBookingOfStaffDto(timeBooking))
                .ToList();
        }

        /// <summary>
        /// Reports credited time for the days just before the current working day, newest first.
        /// </summary>
        private CreditedWorkingTimesOnWorkingDaysSyncDto GetCreditedWorkingTimesOnWorkingDaysSyncInfo(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDays);

            // Sorting by date descending and skipping one drops the newest date in the frame,
            // which is the current working day. The next
            // amountOfRelevantPastWorkingDaysForCreditedWorkingTimes days follow.
            List<EvaluatedWorkingDayDto> relevantPreviousWorkingDays = evaluatedWorkingDays.OrderByDescending(evaluatedWorkingDay => evaluatedWorkingDay.Date).Skip(1).Take(amountOfRelevantPastWorkingDaysForCreditedWorkingTimes).ToList();
            IList<CreditedWorkingTimesOnWorkingDaySyncDto> creditedWorkingTimesOnWorkingDays = new List<CreditedWorkingTimesOnWorkingDaySyncDto>();
            foreach (EvaluatedWorkingDayDto evaluatedWorkingDay in relevantPreviousWorkingDays)
            {
                CreditedWorkingTimesOnWorkingDaySyncDto creditedWorkingTimesOnWorkingDay = new CreditedWorkingTimesOnWorkingDaySyncDto
                {
                    WorkingDay = Plus7ModelConverting.ToDateForSyncDto(evaluatedWorkingDay.Date),
                    IsValid = evaluatedWorkingDay.IsValid
                };
                // Invalid days carry only their date and the IsValid flag; totals and absences
                // stay unset.
                if (creditedWorkingTimesOnWorkingDay.IsValid)
                {
                    // Durations are transmitted as tick counts rather than TimeSpan values.
                    creditedWorkingTimesOnWorkingDay.TotalTime = evaluatedWorkingDay.Evaluation.TotalTime.Ticks;
                    creditedWorkingTimesOnWorkingDay.AbsenceTime = evaluatedWorkingDay.Evaluation.AbsenceTime.Ticks;
                    // Each evaluated absence is flattened to its cause's name and abbreviation,
                    // credited hours in ticks and a converted day evaluation result.
                    creditedWorkingTimesOnWorkingDay.EvaluatedAbsences = evaluatedWorkingDay.Evaluation
                        .AbsenceEvaluation
                        .EvaluatedAbsences
                        .Select(evaluatedAbsence => new EvaluatedAbsenceSyncDto
                        {
                            AbsenceCause = new AbsenceCauseSyncDto
                            {
                                Name = evaluatedAbsence.Absence.AbsenceCause.Name,
                                Abbreviation = evaluatedAbsence.Absence.AbsenceCause.Abbreviation
                            },
                            CreditedHours = evaluatedAbsence.CreditedHours.Ticks,
                            DayEvaluation = Plus7ModelConverting.ToAbsenceDayEvaluationResultSyncType(evaluatedAbsence.DayEvaluation)
                        }).ToList();
                }
                creditedWorkingTimesOnWorkingDays.Add(creditedWorkingTimesOnWorkingDay);
            }
            return new CreditedWorkingTimesOnWorkingDaysSyncDto
            {
                WorkingDays = creditedWorkingTimesOnWorkingDays
            };
        }

        /// <summary>
        /// Null input or an invalid day yields a DTO whose time fields are all null; only a valid
        /// evaluation fills them.
        /// </summary>
        private LastWorkingDayEvaluationSyncDto GetLastWorkingDayEvaluationSyncInfo(EvaluatedWorkingDayDto evaluationOfLastWorkingDay)
        {
            var isValid = false;
            DateForSyncDto workingDay = null;
            TimeSpan? absence = null;
            TimeSpan? allocatedTime = null;
            TimeSpan? totalBookedBreaks = null;
            TimeSpan? breakCorrection = null;
            TimeSpan? miscCorrection = null;
            TimeSpan? bookedWorkingDay = null;
            TimeSpan? bookedWorkingDayAfterBreaksAndCorrections = null;
            TimeSpan? carryOverWorkingTime = null;
            if (evaluationOfLastWorkingDay != null)
            {
                isValid = evaluationOfLastWorkingDay.IsValid;
                workingDay = Plus7ModelConverting.ToDateForSyncDto(evaluationOfLastWorkingDay.Date);
                if (isValid)
                {
                    absence = evaluationOfLastWorkingDay.Evaluation.AbsenceTime;
                    allocatedTime = evaluationOfLastWorkingDay.Evaluation.AllocatedTime;
                    totalBookedBreaks = evaluationOfLastWorkingDay.Evaluation.TotalBookedBreaksTime;
                    breakCorrection = evaluationOfLastWorkingDay.Evaluation.BreakEvaluation.BreaksTimeCorrection;
                    // This is the sum of all deduction explanation entries except break ones of
                    // type BreakCorrection, since break correction is reported separately. It is null when
                    // any link in the chain is null. An empty entry list sums to zero, not null.
                    miscCorrection = evaluationOfLastWorkingDay.Evaluation?
                        .TotalBookedWorkingTimesDeductionCalculationExplanation?
                        .Entries?
                        .Where(calculationExplanationEntry => calculationExplanationEntry.Type != CalculationExplanationEntryType.BreakCorrection)
                        .Sum(calculationExplanationEntry => calculationExplanationEntry.Change);
                    // BookedWorkingDay is the raw booked span, while TotalTime is reported as the
                    // value after breaks and corrections.
                    bookedWorkingDay = evaluationOfLastWorkingDay.Evaluation.BookedWorkingDay;
                    bookedWorkingDayAfterBreaksAndCorrections = evaluationOfLastWorkingDay.Evaluation.TotalTime;
                    carryOverWorkingTime = evaluationOfLastWorkingDay.Evaluation.CarryOverWorkingTime;
                }
            }
            return new LastWorkingDayEvaluationSyncDto
            {
                WorkingDay = workingDay,
                IsValid = isValid,
                Absence = absence?.Ticks,
                AllocatedTime = allocatedTime?.Ticks,
                BookedBreaks = totalBookedBreaks?.Ticks,
                BreakCorrection = breakCorrection?.Ticks,
                MiscCorrection = miscCorrection?.Ticks,
                BookedWorkingDay = bookedWorkingDay?.Ticks,
                BookedWorkingDayAfterBreaksAndCorrections = bookedWorkingDayAfterBreaksAndCorrections?.Ticks,
                CarryOverWorkingTime = carryOverWorkingTime?.Ticks
            };
        }

        /// <summary>
        /// Throws on null input; otherwise reports the date and validity, and fills times only for
        /// a valid day.
        /// </summary>
        private CurrentWorkingDayEvaluationSyncDto GetCurrentWorkingDayEvaluationSyncInfo(EvaluatedWorkingDayDto evaluationOfCurrentWorkingDay)
        {
            CheckUtils.EnsureNotNull(evaluationOfCurrentWorkingDay);

            var isValid = evaluationOfCurrentWorkingDay.IsValid;
            TimeSpan? bookedBreaks = null;
            TimeSpan? totalTime = null;
            DateTimeOffset? timestampOfFirstTimeBooking = null;
            DateTimeOffset? timestampOfLatestTimeBooking = null;
            DateTimeOffset? startOfCreditedWorkingTimes = null;
            if (isValid)
            {
                bookedBreaks = evaluationOfCurrentWorkingDay.Evaluation.TotalBookedBreaksTime;
                totalTime = evaluationOfCurrentWorkingDay.Evaluation.TotalTime;
                startOfCreditedWorkingTimes = evaluationOfCurrentWorkingDay.Evaluation.StartOfCreditedWorkedTime;
                // Generated bookings are excluded and the rest sorted ascending, so the first and
                // last entries give the earliest and latest real booking.
                var timeBookingsInCurrentWorkingDay = evaluationOfCurrentWorkingDay.Evaluation
                    .TimeBookingPairs
                    .SelectMany(timeBookingPair => timeBookingPair.TimeBookings)
                    .Where(timeBooking => !timeBooking.IsGenerated)
                    .OrderBy(timeBooking => timeBooking.CalculationTimestamp)
                    .ToList();
                // With no real bookings, both booking timestamps stay null even on a valid day.
                if (timeBookingsInCurrentWorkingDay.Any())
                {
                    timestampOfFirstTimeBooking = timeBookingsInCurrentWorkingDay.First().CalculationTimestamp;
                    timestampOfLatestTimeBooking = timeBookingsInCurrentWorkingDay.Last().CalculationTimestamp;
                }
            }
            return new CurrentWorkingDayEvaluationSyncDto
            {
                WorkingDay = Plus7ModelConverting.ToDateForSyncDto(evaluationOfCurrentWorkingDay.Date),
                IsValid = evaluationOfCurrentWorkingDay.IsValid,
                BookedBreaks = bookedBreaks?.Ticks,
                TotalTime = totalTime?.Ticks,
                TimestampOfFirstTimeBooking = timestampOfFirstTimeBooking,
                TimestampOfLatestTimeBooking = timestampOfLatestTimeBooking,
                StartOfCreditedWorkingTimes = startOfCreditedWorkingTimes
            };
        }

        /// <summary>
        /// Shared by all instances; as a static field it is initialised before any instance method
        /// can use it, despite its position at the end of the class.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<Plus7SyncDataProvider>();
    }
}
