/*
 * Collects, per staff member, the holiday and premium time account corrections that the
 * working-day evaluation has already calculated. Every public overload narrows its input to staff
 * ids plus either a calculation month range or a date frame. It then asks the working-day
 * composition core for evaluated working days and passes them to one private generator. The
 * generator loads the staff records once and can keep only past working days. It groups the days
 * by staff and wraps each valid day's corrections into DTOs that carry the staff record and the
 * date, and the single-staff overloads reduce that list to one entry.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TimeAccountCorrection
{
    public class CalculatedTimeAccountCorrectionCore : ICalculatedTimeAccountCorrectionCore
    {
        private readonly IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore;
        private readonly IStaffCore staffCore;


        public CalculatedTimeAccountCorrectionCore(IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore, IStaffCore staffCore)
        {
            this.workingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
            this.staffCore = staffCore;
        }

        /// <summary>
        /// Picks the search window from which optional parts are given: year, month and day give a
        /// one-day frame; year and month give the evaluation month range; year alone gives 1
        /// January to 31 December. For example, year 2023, month set and day null takes the month
        /// branch.
        /// </summary>
        public async Task<CalculatedTimeAccountCorrectionsOfStaffDto> GetCalculatedTimeAccountCorrectionsAsync(long staffId, int year, YearMonth? month = null, int? day = null, bool onlyConsiderPastWorkingDays = false, CancellationToken cancellationToken = default)
        {
            // calculate seach interval
            var searchGranularityDay = month.HasValue && day.HasValue;
            var searchGranularityMonth = month.HasValue && !day.HasValue;
            var searchGranularityYear = !month.HasValue && !day.HasValue;

            IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto> timeAccountCorrectionsOfStaffDtos;

            if (searchGranularityDay)
            {
                var date = new Date(year, (int)month, day.Value);
                timeAccountCorrectionsOfStaffDtos = await GetCalculatedTimeAccountCorrectionsAsync(staffId.ToEnumerable(), new DateFrame(date), onlyConsiderPastWorkingDays, cancellationToken);
            }
            else if (searchGranularityMonth)
            {
                var calculationMonth = new CalculationMonthDto(year, month.Value, MonthType.EvaluationMonth);
                timeAccountCorrectionsOfStaffDtos = await GetCalculatedTimeAccountCorrectionsAsync(staffId.ToEnumerable(), calculationMonth.ToCalculationMonthRange(), onlyConsiderPastWorkingDays, cancellationToken);
            }
            else if (searchGranularityYear)
            {
                timeAccountCorrectionsOfStaffDtos = await GetCalculatedTimeAccountCorrectionsAsync(staffId.ToEnumerable(), new DateFrame(new Date(year, 1, 1), new Date(year, 12, 31)), onlyConsiderPastWorkingDays, cancellationToken);
            }
            else
            {
                // Reached only when a day is given without a month, for example day 12 with month
                // null, since none of the three flags is set then.
                throw new InvalidOperationException();
            }

            // Single throws when no entry was built, which happens when the staff member has no
            // evaluated working day in the window, or none left after the past-day filter. The
            // month-range overload for one staff member returns an empty placeholder instead.
            return timeAccountCorrectionsOfStaffDtos.Single();
        }

        public async Task<IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto>> GetCalculatedTimeAccountCorrectionsAsync(IEnumerable<long> staffIds, CalculationMonthRangeDto calculationMonths, bool onlyConsiderPastWorkingDays = false, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds, calculationMonths);
            // An empty id list returns at once without calling the working-day core; the
            // date-frame overload below has no such check and always makes the call.
            if (staffIds.Empty())
            {
                return Enumerable.Empty<CalculatedTimeAccountCorrectionsOfStaffDto>();
            }

            var evaluatedWorkingDays = await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffIds, calculationMonths, null, cancellationToken: cancellationToken);
            var timeAccountCorrectionsOfStaffDtos = await GenerateCalculatedTimeAccountCorrectionsFromEvaluatedWorkingDaysAsync(evaluatedWorkingDays, onlyConsiderPastWorkingDays, cancellationToken);

            return timeAccountCorrectionsOfStaffDtos;
        }

        public async Task<CalculatedTimeAccountCorrectionsOfStaffDto> GetCalculatedTimeAccountCorrectionsAsync(long staffId, CalculationMonthRangeDto calculationMonths, bool onlyConsiderPastWorkingDays = false, CancellationToken cancellationToken = default)
        {
            var allCalculatedTimeAccountCorrectionsOfStaff = await GetCalculatedTimeAccountCorrectionsAsync(staffId.ToEnumerable(), calculationMonths, onlyConsiderPastWorkingDays, cancellationToken);
            // SingleOrDefault gives null when the generator built no group for this staff member,
            // because it only creates entries for staff ids that have evaluated days.
            var result = allCalculatedTimeAccountCorrectionsOfStaff.SingleOrDefault();
            if (result == null)
            {
                // return dummy object
                result = new CalculatedTimeAccountCorrectionsOfStaffDto();
                result.StaffId = staffId;
                result.HolidayTimeAccountCorrections = Enumerable.Empty<TMWebModel.TimeAccountCorrection.Holiday.HolidayTimeAccountCorrectionDto>();
                result.PremiumTimeAccountCorrections = Enumerable.Empty<PremiumTimeAccountCorrectionDto>();
            }

            return result;
        }

        /// <summary>
        /// Same path as the month-range overload, but the window is any date frame, for example a
        /// single day or a whole calendar year.
        /// </summary>
        public async Task<IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto>> GetCalculatedTimeAccountCorrectionsAsync(IEnumerable<long> staffIds, IDateFrame workingDays, bool onlyConsiderPastWorkingDays = false, CancellationToken cancellationToken = default)
        {
            // validate parameters
            CheckUtils.EnsureNotNull(staffIds, workingDays);

            // calculate
            var evaluatedWorkingDays = await workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffIds, workingDays, null, cancellationToken: cancellationToken);
            var timeAccountCorrectionsOfStaffDtos = await GenerateCalculatedTimeAccountCorrectionsFromEvaluatedWorkingDaysAsync(evaluatedWorkingDays, onlyConsiderPastWorkingDays, cancellationToken);

            return timeAccountCorrectionsOfStaffDtos;
        }

        /// <summary>
        /// Turns evaluated working days into one DTO per staff member; all overloads above end
        /// here, so any change to filtering or grouping affects each of them.
        /// </summary>
        private async Task<IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto>> GenerateCalculatedTimeAccountCorrectionsFromEvaluatedWorkingDaysAsync(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, bool onlyConsiderPastWorkingDays, CancellationToken cancellationToken = default)
        {
            // validate parameters
            CheckUtils.EnsureNotNull(evaluatedWorkingDays);

            // get staff
            var staffIds = evaluatedWorkingDays.Select(x => x.StaffId).Distinct().ToList();
            // Staff records are loaded for every id seen before the past-day filter runs, so one
            // call covers all groups built later.
            var staff = await staffCore.GetStaffAsync(staffIds, cancellationToken);

            // consider evaluated working days to be considered
            IEnumerable<EvaluatedWorkingDayDto> actualEvaluatedWorkingDays;
            if (onlyConsiderPastWorkingDays)
            {
                // ToList applies the filter once, so the grouping below works on a fixed list.
                actualEvaluatedWorkingDays = evaluatedWorkingDays.Where(x => x.ChronologicalState == WorkingDayChronologicalStateType.PastWorkingDay).ToList();
            }
            else
            {
                actualEvaluatedWorkingDays = evaluatedWorkingDays;
            }

            // generate the corrections
            IList<CalculatedTimeAccountCorrectionsOfStaffDto> timeAccountCorrectionsOfStaffDtos = new List<CalculatedTimeAccountCorrectionsOfStaffDto>();
            // Groups follow the order in which each staff id first appears in the days. A staff
            // member whose days were all filtered out gets no entry.
            foreach (var evaluatedWorkingDaysOfIndividualStaff in actualEvaluatedWorkingDays.GroupBy(x => x.StaffId))
            {
                // get the passenged employee object
                var staffId = evaluatedWorkingDaysOfIndividualStaff.Key;
                // Single throws unless the loaded staff contains exactly one record with this id.
                var staffDto = staff.Single(x => x.Id == staffId);

                // generate the holiday corrections
                var holidayTimeAccountCorrections = evaluatedWorkingDaysOfIndividualStaff.Where(x => x.IsValid && x.Evaluation.CalculatedHolidayTimeAccountCorrection != null)
                    .Select(x => new HolidayTimeAccountCorrectionDto(x.Evaluation.CalculatedHolidayTimeAccountCorrection, staffDto, x.Date)).ToList();

                // generate the premium corrections
                var premiumTimeAccountCorrections = evaluatedWorkingDaysOfIndividualStaff.Where(x => x.IsValid && x.Evaluation.CalculatedPremiumTimeAccountCorrections != null)
                    .SelectMany((EvaluatedWorkingDayDto evaluatedWorkingDay) => { return evaluatedWorkingDay.Evaluation.CalculatedPremiumTimeAccountCorrections.Select(premiumTimeAccountCorrection => new PremiumTimeAccountCorrectionDto(premiumTimeAccountCorrection, staffDto, evaluatedWorkingDay.Date)); }).ToList();

                // create the dto
                var timeAccountCorrectionsOfIndividualStaff = new CalculatedTimeAccountCorrectionsOfStaffDto
                {
                    StaffId = staffId,
                    HolidayTimeAccountCorrections = holidayTimeAccountCorrections,
                    PremiumTimeAccountCorrections = premiumTimeAccountCorrections
                };
                // A valid day adds at most one holiday correction but may add several premium
                // corrections; days with IsValid false add to neither list.
                timeAccountCorrectionsOfStaffDtos.Add(timeAccountCorrectionsOfIndividualStaff);
            }

            return timeAccountCorrectionsOfStaffDtos;
        }
    }
}
