/*
 * Converts calculation, staff, leave, premium, correction and selection objects from the internal
 * model into the exporter's model. It is one static class of mapping methods with no shared state,
 * so calls can come in any order. Public methods build a whole export object, and private helpers
 * handle the nested pieces and the enum translations. The time balance list conversion walks
 * month, then weeks, then days, then booking pairs and bookings, with each level calling the next
 * through LINQ Select. Each enum translation maps its listed members by name and throws
 * NotSupportedException for any other value, so one unmapped value fails the enclosing conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection;
using IXSALIA.TMWeb.TMWebExporter.Model.Absence;
using IXSALIA.TMWeb.TMWebExporter.Model.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebExporter.Model.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff;
using IXSALIA.TMWeb.TMWebExporter.Model.Contract;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.CreditedWorkingTimes;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebExporter.Model.Holiday;
using IXSALIA.TMWeb.TMWebExporter.Model.Leave;
using IXSALIA.TMWeb.TMWebExporter.Model.Premium;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Leave;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.TimeAccount;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBooking;
using IXSALIA.TMWeb.TMWebExporter.Model.User;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using SummedPremiumEvaluationDto = IXSALIA.TMWeb.TMWebModel.Premium.Evaluation.SummedPremiumEvaluationDto;
using PremiumEvaluationDto = IXSALIA.TMWeb.TMWebModel.Premium.Evaluation.PremiumEvaluationDto;
using SummedPremiumEvaluationOfPremiumDefinitionDto = IXSALIA.TMWeb.TMWebModel.Premium.Evaluation.SummedPremiumEvaluationOfPremiumDefinitionDto;
using IXSALIA.TMWeb.TMWebApi.Utils;
using MonthType = IXSALIA.TMWeb.TMWebModel.Calculation.MonthType;
using StaffMasterDataDto = IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.StaffMasterDataDto;
using GenderType = IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.GenderType;
using ContractType = IXSALIA.TMWeb.TMWebModel.Staff.MasterData.ContractType;
using CommonStaffMasterDataDto = IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.CommonStaffMasterDataDto;
using ContactDetailsStaffMasterDataDto = IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.ContactDetailsStaffMasterDataDto;
using AccountingStaffMasterDataDto = IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.AccountingStaffMasterDataDto;
using LeaveStaffMasterDataDto = IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.LeaveStaffMasterDataDto;
using MiscStaffMasterDataDto = IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.MiscStaffMasterDataDto;
using CalculationMonthRangeDto = IXSALIA.TMWeb.TMWebModel.Calculation.Month.CalculationMonthRangeDto;
using CalculationMonthDto = IXSALIA.TMWeb.TMWebModel.Calculation.Month.CalculationMonthDto;
using CalculationMonthRangeDto_Common = IXSALIA.TMWeb.TMWebExporter.Model.Common.CalculationMonthRangeDto;
using CalculationMonthDto_Common = IXSALIA.TMWeb.TMWebExporter.Model.Common.CalculationMonthDto;
using MonthDto_Common = IXSALIA.TMWeb.TMWebExporter.Model.Common.MonthDto;
using MonthType_Common = IXSALIA.TMWeb.TMWebExporter.Model.Common.MonthType;
using BasicContractDto = IXSALIA.TMWeb.TMWebExporter.Model.Contract.BasicContractDto;
using ContractAssignmentDto = IXSALIA.TMWeb.TMWebExporter.Model.Contract.ContractAssignmentDto;
using WorkingDayEvaluationResultColumnType = IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration.WorkingDayEvaluationResultColumnType;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core
{
    /// <summary>
    /// Holds no fields, so every method's result depends only on its arguments, and every call
    /// returns a newly built exporter object.
    /// </summary>
    public static class ExportDtoConversionUtils
    {
        /// <summary>
        /// Builds the basic staff identity used in exports from a plain staff record. The staff
        /// number comes from StaffNumber and the RFID token from IdentificationToken, and both are
        /// copied as stored. Only the NFC token is transformed.
        /// </summary>
        public static StaffInformationDto ToStaffInformationDto(StaffDto staffDto)
        {
            // Only the staff record itself is guarded here; the token fields it carries may be
            // null.
            CheckUtils.EnsureNotNull(staffDto);

            // The NFC token goes through NfcIdentificationTokenUtils.ConvertToBigIntegerString
            // only when it is present. A staff member without one therefore exports a null token,
            // and the converter is never called with null.
            return new StaffInformationDto
                   {
                       Id = staffDto.Id,
                       Forename = staffDto.Forename,
                       Surname = staffDto.Surname,
                       Number = staffDto.StaffNumber,
                       RfidIdentificationToken = staffDto.IdentificationToken,
                       NfcIdentificationToken = staffDto.NfcIdentificationToken != null ? NfcIdentificationTokenUtils.ConvertToBigIntegerString(staffDto.NfcIdentificationToken) : null,
                   };
        }

        /// <summary>
        /// Does the same identity mapping as ToStaffInformationDto, but reads it from the Common
        /// section of the master data and adds the custom master data values from the Misc section.
        /// ToTimeAccountList and ToStaffLeaveInformationDto both call it, so a change here reaches
        /// both exports.
        /// </summary>
        public static ExtendedStaffInformationDto ToExtendedStaffInformationDto(StaffWithMasterDataDto staffDto)
        {
            CheckUtils.EnsureNotNull(staffDto);

            // MasterData, its Common and Misc sections and the custom value collection are read
            // with no check of their own, so each must be present. The custom values are copied
            // into a new list in source order, one entry per value with duplicates kept, and an
            // empty source gives an empty list.
            return new ExtendedStaffInformationDto
                   {
                       Id = staffDto.Id,
                       Forename = staffDto.MasterData.Common.Forename,
                       Surname = staffDto.MasterData.Common.Surname,
                       Number = staffDto.MasterData.Common.StaffNumber,
                       RfidIdentificationToken = staffDto.MasterData.Common.IdentificationToken,
                       NfcIdentificationToken = staffDto.MasterData.Common.NfcIdentificationToken != null ? NfcIdentificationTokenUtils.ConvertToBigIntegerString(staffDto.MasterData.Common.NfcIdentificationToken) : null,
                       CustomStaffMasterDataValues = staffDto.MasterData.Misc.CustomStaffMasterDataValues.Select(x => new TMWebExporter.Model.Common.Staff.CustomStaffMasterDataValueDto
                                                                                                                      {
                                                                                                                          DefinitionId = x.DefinitionId,
                                                                                                                          Value = x.Value,
                                                                                                                      }).ToList(),
                   };
        }

        /// <summary>
        /// Combines a balance summary over a range of days with the month it belongs to. Month and
        /// year come only from monthDefinition, while every time figure and the first and last
        /// working day come from the summary. The two arguments must therefore describe the same
        /// period, or the result mixes figures from different periods.
        /// </summary>
        public static TimeAccountInformationDto ToTimeAccountInformationDto(TimeBalanceForRangeOfDaysDto timeBalanceForRangeOfDaysDto, MonthDefinitionDto monthDefinition)
        {
            // Both arguments go through one guard call. RangeOfDays, which is read below, is not
            // checked on its own, so it must be present.
            CheckUtils.EnsureNotNull(timeBalanceForRangeOfDaysDto, monthDefinition);

            // Source fields with the Summed prefix land on exporter fields without it; for
            // example, SummedCreditedWorkedHours becomes CreditedWorkedHours. Balance, PreBalance,
            // TotalTimeWithAbsenceTime and CarryOverWorkingTime keep their names, and the year is
            // converted with ToYear().
            return new TimeAccountInformationDto
                   {
                       Month = monthDefinition.Month,
                       Year = monthDefinition.Year.ToYear(),
                       AreAnyTimeBalancesAvailable = timeBalanceForRangeOfDaysDto.AreAnyTimeBalancesAvailable,
                       FirstWorkingDay = timeBalanceForRangeOfDaysDto.RangeOfDays.FirstDate,
                       LastWorkingDay = timeBalanceForRangeOfDaysDto.RangeOfDays.LastDate,
                       Balance = timeBalanceForRangeOfDaysDto.Balance,
                       PreBalance = timeBalanceForRangeOfDaysDto.PreBalance,
                       CreditedWorkedHours = timeBalanceForRangeOfDaysDto.SummedCreditedWorkedHours,
                       AllocatedHours = timeBalanceForRangeOfDaysDto.SummedAllocatedHours,
                       EvaluatedAbsenceHours = timeBalanceForRangeOfDaysDto.SummedEvaluatedAbsenceHours,
                       TotalTimeWithAbsenceTime = timeBalanceForRangeOfDaysDto.TotalTimeWithAbsenceTime,
                       CarryOverWorkingTime = timeBalanceForRangeOfDaysDto.CarryOverWorkingTime,
                       AutoFixedTimeAccountCorrection = timeBalanceForRangeOfDaysDto.SummedAutoFixedTimeAccountCorrection,
                       AutoIncludedOvertimeTimeAccountCorrection = timeBalanceForRangeOfDaysDto.SummedAutoIncludedOvertimeTimeAccountCorrection,
                       AutoVariableTimeAccountCorrection = timeBalanceForRangeOfDaysDto.SummedAutoVariableTimeAccountCorrection,
                       FixedTimeAccountCorrection = timeBalanceForRangeOfDaysDto.SummedFixedTimeAccountCorrection,
                       HolidayTimeAccountCorrection = timeBalanceForRangeOfDaysDto.SummedHolidayTimeAccountCorrection,
                       PremiumTimeAccountCorrection = timeBalanceForRangeOfDaysDto.SummedPremiumTimeAccountCorrection,
                       VariableTimeAccountCorrection = timeBalanceForRangeOfDaysDto.SummedVariableTimeAccountCorrection,
                   };
        }

        /// <summary>
        /// Builds the leave figures for one year. The year comes from the argument, not from the
        /// source object. Only the source object is guarded, so the entitlement and usage sections
        /// it reads must be present.
        /// </summary>
        public static LeaveInformationDto ToLeaveInformationDto(TMWebModel.Leave.StaffLeaveInformationDto staffLeaveInformationDto, Eq3Year year)
        {
            CheckUtils.EnsureNotNull(staffLeaveInformationDto);

            // Entitlement and usage are copied field by field into new objects. No total is
            // recomputed, so TotalLeaveEntitlement and ResidualLeave are exported exactly as they
            // were calculated upstream.
            return new LeaveInformationDto
                   {
                       Year = year,
                       StaffLeaveEntitlement = new LeaveEntitlementDto
                                               {
                                                   BasicLeaveEntitlement = staffLeaveInformationDto.StaffLeaveEntitlement.BasicLeaveEntitlement,
                                                   IsBasicLeaveEntitlementSetByUser = staffLeaveInformationDto.StaffLeaveEntitlement.IsBasicLeaveEntitlementSetByUser,
                                                   AdditionalLeaveEntitlement = staffLeaveInformationDto.StaffLeaveEntitlement.AdditionalLeaveEntitlement,
                                                   InheritedLeaveEntitlement = staffLeaveInformationDto.StaffLeaveEntitlement.InheritedLeaveEntitlement,
                                                   TotalLeaveEntitlement = staffLeaveInformationDto.StaffLeaveEntitlement.TotalLeaveEntitlement
                                               },
                       StaffLeaveUsage = new LeaveUsageDto
                                         {
                                             PlannedLeave = staffLeaveInformationDto.StaffLeaveUsage.PlannedLeave,
                                             TakenLeave = staffLeaveInformationDto.StaffLeaveUsage.TakenLeave,
                                             TakenOverLeave = staffLeaveInformationDto.StaffLeaveUsage.TakenOverLeave,
                                             ExpiredLeave = staffLeaveInformationDto.StaffLeaveUsage.ExpiredLeave,
                                             PaidOffLeave = staffLeaveInformationDto.StaffLeaveUsage.PaidOffLeave,
                                             ResidualLeave = staffLeaveInformationDto.StaffLeaveUsage.ResidualLeave
                                         }
                   };
        }

        /// <summary>
        /// Builds the time balance list for one staff member and one month. The month header and
        /// the full tree of weeks and days are always built. The monthly totals are filled in
        /// afterwards, and only when the month evaluation allows it. It is declared as an extension
        /// method on the model list.
        /// </summary>
        public static TimeBalanceListDto ToTimeBalanceListDto(this TMWebModel.Calculation.TimeBalanceList.TimeBalanceListDto timeBalanceList)
        {
            // Only the list itself is guarded. Its Staff, Month, Definition and EvaluatedMonth
            // members are read directly, so each must be present.
            CheckUtils.EnsureNotNull(timeBalanceList);

            // Kept in a local because the header, the validity check and the totals all read from
            // this same month object.
            var monthOfTimeBalanceListDto = timeBalanceList.Month;

            // Weeks are converted in source order through ToWeekOfTimeBalanceListDto, which in
            // turn converts every day and booking pair. An unmapped enum anywhere in the month
            // therefore throws during this initializer, before any total is set.
            var timeBalanceListDto = new TimeBalanceListDto
                                     {
                                         StaffId = timeBalanceList.Staff.Id,
                                         Month = new TMWebExporter.Model.TimeBalanceList.MonthOfTimeBalanceListDto
                                                 {
                                                     Year = monthOfTimeBalanceListDto.Definition.Year.ToYear(),
                                                     YearMonth = monthOfTimeBalanceListDto.Definition.Month,
                                                     Weeks = timeBalanceList.Month.Weeks.Select(ToWeekOfTimeBalanceListDto).ToList()
                                                 }
                                     };

            // For a month whose evaluation is neither valid nor for an unassigned contract, only
            // the header and the weeks are set. The totals keep whatever values the exporter
            // object starts with, and PremiumEvaluation stays unset.
            if (monthOfTimeBalanceListDto.EvaluatedMonth.IsValidOrUnassignedContract)
            {
                // This local points at the month object already inside the result, so the
                // assignments below fill the returned instance in place.
                TMWebExporter.Model.TimeBalanceList.MonthOfTimeBalanceListDto monthOfTimeBalance = timeBalanceListDto.Month;
                // Each monthly total is copied unchanged from the month evaluation. Several
                // exporter names drop the Total prefix; for example, TotalAbsenceTime becomes
                // AbsenceTime and TotalBookedBreaksTime becomes BookedBreaks.
                monthOfTimeBalance.AbsenceTime = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalAbsenceTime;
                monthOfTimeBalance.AllocatedTime = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalAllocatedTime;
                // The balance change without corrections is nullable in the source.
                // GetValueOrDefault turns a null into the default of its value type, so a missing
                // figure and a zero figure look the same in the export.
                monthOfTimeBalance.BalanceChangeWithoutTimeAccountCorrection = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalBalanceChangeWithoutTimeAccountCorrection.GetValueOrDefault();
                monthOfTimeBalance.BookedBreaks = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalBookedBreaksTime;
                monthOfTimeBalance.BreakCorrection = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalBreaksTimeCorrection;
                monthOfTimeBalance.MandatoryOvertime = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalMandatoryOvertime;
                monthOfTimeBalance.OfficialAbsenceTime = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalOfficialAbsenceTime;
                monthOfTimeBalance.TimeAccountCorrection = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalTimeAccountCorrection;
                monthOfTimeBalance.TotalBookedWorkingTimes = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalBookedWorkingTimes;
                monthOfTimeBalance.TotalBookedWorkingTimesDeduction = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalBookedWorkingTimesDeduction;
                monthOfTimeBalance.TotalBreaksTime = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalBreaksTime;
                monthOfTimeBalance.TotalTime = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalTime;
                // The month's working times correction is the total of corrections caused by
                // working time period violations.
                monthOfTimeBalance.WorkingTimesCorrection = timeBalanceList.Month.EvaluatedMonth.Evaluation.TotalWorkingTimesCorrectionDueToWorkingTimePeriodViolations;
                // A missing premium evaluation gives a null premium block, not an empty one. The
                // matching overload of ToPremiumEvaluationOfTimeBalanceListDto is chosen at
                // compile time from the static type of the evaluation.
                monthOfTimeBalance.PremiumEvaluation = timeBalanceList.Month.EvaluatedMonth.Evaluation.PremiumEvaluation != null
                                                           ? ToPremiumEvaluationOfTimeBalanceListDto(timeBalanceList.Month.EvaluatedMonth.Evaluation.PremiumEvaluation)
                                                           : null;
            }

            return timeBalanceListDto;
        }
        
        /// <summary>
        /// Converts one week. Its total comes from the evaluated week, and every day is converted
        /// through ToDayOfTimeBalanceListDto in source order. The week's EvaluatedWeek and Days
        /// must be present.
        /// </summary>
        public static WeekOfTimeBalanceListDto ToWeekOfTimeBalanceListDto(TMWebModel.Calculation.TimeBalanceList.WeekOfTimeBalanceListDto week)
        {
            CheckUtils.EnsureNotNull(week);

            return new WeekOfTimeBalanceListDto
                   {
                       TotalTime = week.EvaluatedWeek.TotalTime,
                       Days = week.Days.Select(ToDayOfTimeBalanceListDto).ToList()
                   };
        }

        /// <summary>
        /// Converts one day of the time balance list. Date, validity, chronological state,
        /// relevance and booking pairs are always set. Shift info is added only when a daily shift
        /// schedule exists, and the evaluation figures only when the evaluated working day is
        /// valid.
        /// </summary>
        public static DayOfTimeBalanceListDto ToDayOfTimeBalanceListDto(TMWebModel.Calculation.TimeBalanceList.DayOfTimeBalanceListDto day)
        {
            CheckUtils.EnsureNotNull(day);

            // A relevant day that the calculation marks as past is exported as Home instead of
            // PastWorkingDay. Every other combination goes through
            // ToWorkingDayChronologicalStateType. For example, relevant and PastWorkingDay gives
            // Home; not relevant and PastWorkingDay gives PastWorkingDay; relevant and
            // CurrentWorkingDay gives CurrentWorkingDay. Validity is translated by
            // ToWorkingDayValidityType, which throws for a value it does not list.
            var dayDto = new DayOfTimeBalanceListDto
                         {
                             Date = day.Date,
                             Validity = ToWorkingDayValidityType(day.EvaluatedWorkingDay.Validity),
                             ChronologicalState = day.IsRelevant && day.EvaluatedWorkingDay.ChronologicalState == TMWebModel.Calculation.WorkingDay.WorkingDayChronologicalStateType.PastWorkingDay ? WorkingDayChronologicalStateType.Home : ToWorkingDayChronologicalStateType(day.EvaluatedWorkingDay.ChronologicalState),
                             IsRelevant = day.IsRelevant,
                             TimeBookingPairs = day.TimeBookingPairs.Select(ToTimeBookingPairOfTimeBalanceListDto).ToList()
                         };
                         
            // Days without a daily shift schedule leave DailyShiftScheduleInfo unset, so consumers
            // must treat it as optional.
            if(day.EvaluatedWorkingDay.WorkingDayDefinition.DailyShiftSchedule != null)
            {
                // Kept in a local so the four properties below read the same schedule object.
                CalculationDailyShiftScheduleDto dailyShiftSchedule = day.EvaluatedWorkingDay.WorkingDayDefinition.DailyShiftSchedule;
                // Only the colour, name, number and short name of the schedule are exported.
                dayDto.DailyShiftScheduleInfo = new DailyShiftScheduleInfoDto
                                                {
                                                    Color = dailyShiftSchedule.Color,
                                                    Name = dailyShiftSchedule.Name,
                                                    Number = dailyShiftSchedule.Number,
                                                    ShortName = dailyShiftSchedule.ShortName
                                                };
            }

            // This check does not depend on the shift check above, so an invalid day can still
            // carry shift info. An invalid day keeps only the fields set so far; durations,
            // balance, absences, holiday appraisals and the premium block stay unset.
            if (day.EvaluatedWorkingDay.IsValid)
            {
                // Local alias for the evaluated day. Every figure below comes from it or from its
                // Evaluation.
                TMWebModel.Calculation.WorkingDay.EvaluatedWorkingDayDto evaluatedWorkingDay = day.EvaluatedWorkingDay;

                dayDto.AbsenceTime = evaluatedWorkingDay.Evaluation.AbsenceTime;
                dayDto.AllocatedTime = evaluatedWorkingDay.Evaluation.AllocatedTime;
                // Balance and the balance change without corrections are nullable on the evaluated
                // day. GetValueOrDefault turns a missing value into the default of its value type,
                // as at month level.
                dayDto.Balance = evaluatedWorkingDay.Balance.GetValueOrDefault();
                dayDto.BalanceChangeWithoutTimeAccountCorrection = evaluatedWorkingDay.BalanceChangeWithoutTimeAccountCorrection.GetValueOrDefault();
                dayDto.BookedBreaks = evaluatedWorkingDay.Evaluation.TotalBookedBreaksTime;
                // BreakEvaluation, and further down WorkingTimePeriodsEvaluation,
                // AbsenceEvaluation and HolidayEvaluation, are read with no check, so a valid day
                // must carry all of them.
                dayDto.BreakCorrection = evaluatedWorkingDay.Evaluation.BreakEvaluation.BreaksTimeCorrection;
                dayDto.MandatoryOvertime = evaluatedWorkingDay.Evaluation.TotalMandatoryOvertime;
                dayDto.OfficialAbsenceTime = evaluatedWorkingDay.Evaluation.TotalOfficialAbsenceTime;
                dayDto.TimeAccountCorrection = evaluatedWorkingDay.Evaluation.TotalTimeAccountCorrection;
                dayDto.TotalBookedWorkingTimes = evaluatedWorkingDay.Evaluation.TotalBookedWorkingTimes;
                dayDto.TotalBookedWorkingTimesDeduction = evaluatedWorkingDay.Evaluation.TotalBookedWorkingTimesDeduction;
                dayDto.TotalBreaksTime = evaluatedWorkingDay.Evaluation.TotalBreaksTime;
                dayDto.TotalTime = evaluatedWorkingDay.Evaluation.TotalTime;
                // At day level the working times correction is the total from the working time
                // periods evaluation.
                dayDto.WorkingTimesCorrection = evaluatedWorkingDay.Evaluation.WorkingTimePeriodsEvaluation.TotalWorkingTimesCorrection;
                // Absences are mapped one to one in source order. An absence whose day evaluation
                // is neither full nor half throws and fails the whole month conversion.
                dayDto.EvaluatedAbsences = evaluatedWorkingDay.Evaluation.AbsenceEvaluation.EvaluatedAbsences.Select(ToEvaluatedAbsenceOfTimeBalanceListDayDto).ToList();
                // Each holiday appraisal becomes one entry in source order, and any value other
                // than full or half throws.
                dayDto.HolidayAppraisals = evaluatedWorkingDay.Evaluation.HolidayEvaluation.Select(ToHolidayAppraisal).ToList();
                // As at month level, a missing premium evaluation leaves the day's premium block
                // null.
                dayDto.PremiumEvaluation = evaluatedWorkingDay.Evaluation.PremiumEvaluation != null
                                               ? ToPremiumEvaluationOfTimeBalanceListDto(evaluatedWorkingDay.Evaluation.PremiumEvaluation)
                                               : null;
            }

            return dayDto;
        }
        
        /// <summary>
        /// Translates page orientation from the configuration model to the exporter model by member
        /// name. Only Portrait and Landscape are known.
        /// </summary>
        public static OrientationType ToOrientationType(TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration.OrientationType orientationType)
        {
            switch (orientationType)
            {
                case TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration.OrientationType.Portrait: return OrientationType.Portrait;
                case TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration.OrientationType.Landscape: return OrientationType.Landscape;

                // Any other value throws NotSupportedException with the value in its message. That
                // includes a number cast to the enum that names no member.
                default: throw new NotSupportedException($"not implemented for {orientationType}");
            }
        }

        /// <summary>
        /// Converts the document settings used to ask how many working day evaluation results are
        /// possible. Font size is copied, and orientation goes through ToOrientationType, which can
        /// throw. The per booked working time block is converted only when present and is otherwise
        /// left null.
        /// </summary>
        public static TMWebExporter.Model.TimeBalanceList.DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto ToDocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto(TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration.DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new TMWebExporter.Model.TimeBalanceList.DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto
                   {
                       FontSize = dto.FontSize,
                       Orientation = ToOrientationType(dto.Orientation),
                       PerBookedWorkingTime = dto.PerBookedWorkingTime != null ? ToInformationPerBookedWorkingTimeDto(dto.PerBookedWorkingTime) : null
                   };
        }

        /// <summary>
        /// Copies the adjusted booked working time, booked working time and raw duration settings
        /// unchanged into the exporter object.
        /// </summary>
        public static InformationPerBookedWorkingTimeDto ToInformationPerBookedWorkingTimeDto(TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration.InformationPerBookedWorkingTimeDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new InformationPerBookedWorkingTimeDto
                   {
                       AdjustedBookedWorkingTime = dto.AdjustedBookedWorkingTime,
                       BookedWorkingTime = dto.BookedWorkingTime,
                       RawDuration = dto.RawDuration,
                   };
        }

        /// <summary>
        /// Converts one configured result column. The column type goes through
        /// ToWorkingDayEvaluationResultColumnType and may throw. SubKey and Index are copied as
        /// given, so ordering and duplicate indexes are left to the caller.
        /// </summary>
        public static WorkingDayEvaluationResultColumnWithIndexDto ToWorkingDayEvaluationResultColumnWithIndexDto(TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration.WorkingDayEvaluationResultColumnWithIndexDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new WorkingDayEvaluationResultColumnWithIndexDto
                   {
                       Type = ToWorkingDayEvaluationResultColumnType(dto.Type),
                       SubKey = dto.SubKey,
                       Index = dto.Index
                   };
        }

        /// <summary>
        /// Reduces a full premium definition to the id, name and short name used in exports.
        /// ToTimeAccountCorrectionsDto also calls it for each calculated premium correction, so a
        /// correction without a definition reaches this guard.
        /// </summary>
        public static BasicPremiumDefinitionDto ToBasicPremiumDefinitionDto(this TMWebModel.Premium.Definition.PremiumDefinitionDto premiumDefinitionDto)
        {
            CheckUtils.EnsureNotNull(premiumDefinitionDto);

            return new BasicPremiumDefinitionDto
                   {
                       Id = premiumDefinitionDto.Id,
                       Name = premiumDefinitionDto.Name,
                       ShortName = premiumDefinitionDto.ShortName
                   };
        }

        /// <summary>
        /// Translates the requested file format. Only XLSX and CSV are mapped; any other value
        /// throws NotSupportedException.
        /// </summary>
        public static TMWebExporter.Model.Evaluation.EvaluationExportFileType ToEvaluationExportFileType(EvaluationExportFileType fileType)
        {
            switch (fileType)
            {
                case EvaluationExportFileType.XLSX: return TMWebExporter.Model.Evaluation.EvaluationExportFileType.XLSX;
                case EvaluationExportFileType.CSV: return TMWebExporter.Model.Evaluation.EvaluationExportFileType.CSV;

                default: throw new NotSupportedException($"not implemented for {fileType}");
            }
        }

        /// <summary>
        /// Converts a period selection. The type is always translated and may throw. Dates and Year
        /// are copied as they are, while Months and Month are converted only when present and are
        /// otherwise exported as null. The type is not compared with the fields that are filled, so
        /// every filled field passes through whatever the type says.
        /// </summary>
        public static TMWebExporter.Model.Evaluation.PeriodSelection.PeriodSelectionDto ToPeriodSelectionDto(PeriodSelection periodSelection)
        {
            CheckUtils.EnsureNotNull(periodSelection);

            // Month and Months are handled by different helpers. A single month keeps its own
            // month type through ToCalculationMonth. A range carries one type at range level and
            // reduces each end to a year and a month.
            return new TMWebExporter.Model.Evaluation.PeriodSelection.PeriodSelectionDto
                   {
                       Type = ToPeriodSelectionType(periodSelection.Type),
                       Dates = periodSelection.Dates,
                       Months = periodSelection.Months != null ? ToCalculationMonthRangeDto(periodSelection.Months) : null,
                       Month = periodSelection.Month != null ? ToCalculationMonth(periodSelection.Month) : null,
                       Year = periodSelection.Year
                   };
        }

        /// <summary>
        /// Converts the credited time overview of one staff member. The totals are copied only for
        /// a valid overview.
        /// </summary>
        public static CreditedTimeOverviewForStaffDto ToCreditedTimeOverviewForStaffDto(CreditedTimeOverviewDto creditedTimeOverviewDto)
        {
            CheckUtils.EnsureNotNull(creditedTimeOverviewDto);

            // A null Staff exports StaffId 0 instead of failing; IsValid is copied in every case.
            var creditedTimeOverviewForStaffDto = new CreditedTimeOverviewForStaffDto
                                                  {
                                                      StaffId = creditedTimeOverviewDto.Staff?.Id ?? 0,
                                                      IsValid = creditedTimeOverviewDto.IsValid
                                                  };

            // For an invalid overview every total keeps the exporter object's initial value, so
            // consumers should read IsValid before reading the totals.
            if (creditedTimeOverviewDto.IsValid)
            {
                creditedTimeOverviewForStaffDto.CarryOverWorkingTime = creditedTimeOverviewDto.CarryOverWorkingTime;
                creditedTimeOverviewForStaffDto.TotalAbsenceTime = creditedTimeOverviewDto.TotalAbsenceTime;
                creditedTimeOverviewForStaffDto.TotalAllocatedTime = creditedTimeOverviewDto.TotalAllocatedTime;
                creditedTimeOverviewForStaffDto.TotalAutoFixedTimeAccountCorrection = creditedTimeOverviewDto.TotalAutoFixedTimeAccountCorrection;
                creditedTimeOverviewForStaffDto.TotalAutoIncludedOvertimeTimeAccountCorrection = creditedTimeOverviewDto.TotalAutoIncludedOvertimeTimeAccountCorrection;
                creditedTimeOverviewForStaffDto.TotalAutoVariableTimeAccountCorrection = creditedTimeOverviewDto.TotalAutoVariableTimeAccountCorrection;
                creditedTimeOverviewForStaffDto.TotalBookedBreaksTime = creditedTimeOverviewDto.TotalBookedBreaksTime;
                // The booked working times total comes from TotalTimeOfTimeBookingPairs. It is the
                // only field in this block whose source name differs from its target name.
                creditedTimeOverviewForStaffDto.TotalBookedWorkingTimes = creditedTimeOverviewDto.TotalTimeOfTimeBookingPairs;
                creditedTimeOverviewForStaffDto.TotalBreaksTime = creditedTimeOverviewDto.TotalBreaksTime;
                creditedTimeOverviewForStaffDto.TotalBreaksTimeCorrection = creditedTimeOverviewDto.TotalBreaksTimeCorrection;
                creditedTimeOverviewForStaffDto.TotalFixedTimeAccountCorrection = creditedTimeOverviewDto.TotalFixedTimeAccountCorrection;
                creditedTimeOverviewForStaffDto.TotalHolidayTimeAccountCorrection = creditedTimeOverviewDto.TotalHolidayTimeAccountCorrection;
                creditedTimeOverviewForStaffDto.TotalPremiumTimeAccountCorrection = creditedTimeOverviewDto.TotalPremiumTimeAccountCorrection;
                creditedTimeOverviewForStaffDto.TotalOfficialAbsenceTime = creditedTimeOverviewDto.TotalOfficialAbsenceTime;
                creditedTimeOverviewForStaffDto.TotalPremium = creditedTimeOverviewDto.TotalPremium;
                creditedTimeOverviewForStaffDto.TotalPremiumOfPremiumDefinitions = creditedTimeOverviewDto.TotalPremiumOfPremiumDefinitions;
                creditedTimeOverviewForStaffDto.TotalTime = creditedTimeOverviewDto.TotalTime;
                creditedTimeOverviewForStaffDto.TotalTimeWithAbsenceTime = creditedTimeOverviewDto.TotalTimeWithAbsenceTime;
                creditedTimeOverviewForStaffDto.TotalVariableTimeAccountCorrection = creditedTimeOverviewDto.TotalVariableTimeAccountCorrection;
            }

            return creditedTimeOverviewForStaffDto;
        }

        /// <summary>
        /// Copies only Id and Name into the staff data report's definition type.
        /// ToCustomStaffMasterDataDefinitionDto below maps the same model definition into the
        /// common staff model type.
        /// </summary>
        public static TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.CustomStaffMasterDataDefinitionDto ToCustomStaffMasterDataDefinitionForStaffReportDto(TMWebModel.Staff.MasterData.CustomStaffMasterDataDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.CustomStaffMasterDataDefinitionDto
                   {
                       Id = dto.Id,
                       Name = dto.Name
                   };
        }

        /// <summary>
        /// Same copy of Id and Name as above, but into the common staff model's definition type.
        /// </summary>
        public static TMWebExporter.Model.Common.Staff.CustomStaffMasterDataDefinitionDto ToCustomStaffMasterDataDefinitionDto(TMWebModel.Staff.MasterData.CustomStaffMasterDataDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new TMWebExporter.Model.Common.Staff.CustomStaffMasterDataDefinitionDto
                   {
                       Id = dto.Id,
                       Name = dto.Name
                   };
        }

        /// <summary>
        /// Builds one staff data report entry. The id comes from the staff record. The assigned
        /// user and the current contract assignment are converted only when present. Both license
        /// flags default to false when the staff record has no license settings.
        /// </summary>
        public static TMWebExporter.Model.Evaluation.StaffDataReport.StaffDataReportDto ToStaffDataReportDto(StaffDataReportDto dto)
        {
            // Only the report is guarded. StaffWithMasterData is read directly and must be
            // present, while LicenseSettings may be null.
            CheckUtils.EnsureNotNull(dto);

            // The master data goes through ToStaffMasterDataDto, which guards all five sections
            // and throws for an unknown salutation or contract type. One bad record therefore
            // fails the whole entry.
            return new TMWebExporter.Model.Evaluation.StaffDataReport.StaffDataReportDto
                   {
                       Id = dto.StaffWithMasterData.Id,
                       AssignedUser = dto.AssignedUser != null ? ToBasicUserDto(dto.AssignedUser) : null,
                       CurrentContractAssignment = dto.CurrentContractAssignment != null ? ToContractAssignmentDto(dto.CurrentContractAssignment) : null,
                       IsAllowedToUseApp = dto.StaffWithMasterData.LicenseSettings?.IsAllowedToUseApp ?? false,
                       IsAllowedToUseWorkflow = dto.StaffWithMasterData.LicenseSettings?.IsAllowedToUseWorkflow ?? false,
                       MasterData = ToStaffMasterDataDto(dto.StaffWithMasterData.MasterData)
                   };
        }

        /// <summary>
        /// Reduces a contract to its id, name and number. The id is taken from ContractId.
        /// </summary>
        public static BasicContractDto ToBasicContractDto(TMWebModel.Contract.ContractDto contractDto)
        {
            CheckUtils.EnsureNotNull(contractDto);

            return new BasicContractDto
                   {
                       Id = contractDto.ContractId,
                       Name = contractDto.Name,
                       Number = contractDto.Number
                   };
        }

        /// <summary>
        /// Converts one staff member's time account course for a month. The balances before and
        /// after the month are read from their Balance member and become null when the surrounding
        /// object is missing. The balance within the month is copied directly, and the sums are
        /// converted only when present.
        /// </summary>
        public static TimeAccountListDto ToTimeAccountList(TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList.TimeAccountCourseOfStaffForMonthForExportDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // ToExtendedStaffInformationDto reads the Common and Misc master data sections, so the
            // staff of every exported course must carry both.
            return new TimeAccountListDto
                   {
                       Staff = ToExtendedStaffInformationDto(dto.Staff),
                       IsValid = dto.IsValid,
                       BalanceBeforeMonth = dto.BalanceBeforeMonth?.Balance,
                       BalanceInMonth = dto.BalanceInMonth,
                       BalanceAfterMonth = dto.BalanceAfterMonth?.Balance,
                       Sums = dto.TimeAccountSum != null ? ToTimeAccountSumForTimeAccountListDto(dto.TimeAccountSum) : null
                   };
        }

        /// <summary>
        /// Builds the yearly leave information for export together with the staff identity. Unlike
        /// ToLeaveInformationDto, it takes the year from the source object and also passes the
        /// entitlement and usage sections to the guard.
        /// </summary>
        public static StaffLeaveInformationDto ToStaffLeaveInformationDto(TMWebModel.Leave.StaffLeaveInformationDto dto, StaffWithMasterDataDto staffDto)
        {
            CheckUtils.EnsureNotNull(dto, dto.StaffLeaveEntitlement, dto.StaffLeaveUsage, staffDto);

            // Entitlement and usage fields are copied one to one into the exporter's leave types.
            // No figure is recomputed.
            return new StaffLeaveInformationDto
                   {
                       Staff = ToExtendedStaffInformationDto(staffDto),
                       IsValid = dto.IsValid,
                       Year = dto.Year,
                       StaffLeaveEntitlement = new TMWebExporter.Model.Leave.StaffLeaveEntitlementDto
                                               {
                                                   BasicLeaveEntitlement = dto.StaffLeaveEntitlement.BasicLeaveEntitlement,
                                                   IsBasicLeaveEntitlementSetByUser = dto.StaffLeaveEntitlement.IsBasicLeaveEntitlementSetByUser,
                                                   AdditionalLeaveEntitlement = dto.StaffLeaveEntitlement.AdditionalLeaveEntitlement,
                                                   InheritedLeaveEntitlement = dto.StaffLeaveEntitlement.InheritedLeaveEntitlement,
                                                   TotalLeaveEntitlement = dto.StaffLeaveEntitlement.TotalLeaveEntitlement,
                                               },
                       StaffLeaveUsage = new TMWebExporter.Model.Leave.StaffLeaveUsageDto
                                         {
                                             ExpiredLeave = dto.StaffLeaveUsage.ExpiredLeave,
                                             PaidOffLeave = dto.StaffLeaveUsage.PaidOffLeave,
                                             PlannedLeave = dto.StaffLeaveUsage.PlannedLeave,
                                             ResidualLeave = dto.StaffLeaveUsage.ResidualLeave,
                                             TakenLeave = dto.StaffLeaveUsage.TakenLeave,
                                             TakenOverLeave = dto.StaffLeaveUsage.TakenOverLeave,
                                         }
                   };
        }

        /// <summary>
        /// Reduces an absence cause to its id, name and abbreviation. It is declared as an
        /// extension method on the model type.
        /// </summary>
        public static BasicAbsenceCauseDto ToBasicAbsenceCause(this TMWebModel.Absence.AbsenceCauseDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new BasicAbsenceCauseDto
                   {
                       Id = dto.Id,
                       Name = dto.Name,
                       Abbreviation = dto.Abbreviation
                   };
        }

        /// <summary>
        /// Combines stored corrections with calculated ones. The five stored kinds come from
        /// timeAccountCorrections. The holiday and premium kinds come from
        /// calculatedTimeAccountCorrection, and its StaffId is stamped onto every calculated entry.
        /// </summary>
        public static TimeAccountCorrectionsDto ToTimeAccountCorrectionsDto(TMWebModel.TimeAccountCorrection.TimeAccountCorrectionsDto timeAccountCorrections, TMWebModel.TimeAccountCorrection.CalculatedTimeAccountCorrectionsOfStaffDto calculatedTimeAccountCorrection)
        {
            CheckUtils.EnsureNotNull(timeAccountCorrections, calculatedTimeAccountCorrection);

            // A null stored collection becomes an empty sequence, and a non-null one becomes a
            // list in source order; for example, null variable corrections give no entries instead
            // of a null property. The calculated holiday and premium collections have no such
            // fallback, so they must be present. Holiday corrections keep only the ids of their
            // holiday definitions. Premium corrections are assigned as a query without ToList, so
            // their projection runs each time the property is enumerated.
            return new TimeAccountCorrectionsDto
                   {
                       VariableTimeAccountCorrections = timeAccountCorrections.VariableTimeAccountCorrections?.Select(ToVariableTimeAccountCorrectionDto).ToList() ?? Enumerable.Empty<VariableTimeAccountCorrectionDto>(),
                       FixedTimeAccountCorrections = timeAccountCorrections.FixedTimeAccountCorrections?.Select(ToFixedTimeAccountCorrectionDto).ToList() ?? Enumerable.Empty<FixedTimeAccountCorrectionDto>(),
                       AutoVariableTimeAccountCorrections = timeAccountCorrections.AutoVariableTimeAccountCorrections?.Select(ToAutoVariableTimeAccountCorrectionDto).ToList() ?? Enumerable.Empty<AutoVariableTimeAccountCorrectionDto>(),
                       AutoFixedTimeAccountCorrections = timeAccountCorrections.AutoFixedTimeAccountCorrections?.Select(ToAutoFixedTimeAccountCorrectionDto).ToList() ?? Enumerable.Empty<AutoFixedTimeAccountCorrectionDto>(),
                       AutoIncludedOvertimeTimeAccountCorrections = timeAccountCorrections.AutoIncludedOvertimeTimeAccountCorrections?.Select(ToAutoIncludedOvertimeTimeAccountCorrectionDto).ToList() ?? Enumerable.Empty<AutoIncludedOvertimeTimeAccountCorrectionDto>(),
                       HolidayTimeAccountCorrections = calculatedTimeAccountCorrection.HolidayTimeAccountCorrections.Select(holidayTimeAccountCorrection => new HolidayTimeAccountCorrectionDto
                                                                                                                                                           {
                                                                                                                                                               StaffId = calculatedTimeAccountCorrection.StaffId,
                                                                                                                                                               HolidayDefinitions = holidayTimeAccountCorrection.HolidayDefinitions.Select(holidayDefinition => holidayDefinition.Id).ToList(),
                                                                                                                                                               Value = holidayTimeAccountCorrection.Value,
                                                                                                                                                               WorkingDay = holidayTimeAccountCorrection.WorkingDay
                                                                                                                                                           })
                                                                                                                      .ToList(),
                       PremiumTimeAccountCorrections = calculatedTimeAccountCorrection
                                                       .PremiumTimeAccountCorrections
                                                       .Select(premiumTimeAccountCorrectionDto => new PremiumTimeAccountCorrectionDto
                                                                                                  {
                                                                                                      Value = premiumTimeAccountCorrectionDto.Value,
                                                                                                      StaffId = calculatedTimeAccountCorrection.StaffId,
                                                                                                      WorkingDay = premiumTimeAccountCorrectionDto.WorkingDay,
                                                                                                      PremiumDefinition = ToBasicPremiumDefinitionDto(premiumTimeAccountCorrectionDto.PremiumDefinition)
                                                                                                  })
                   };
        }

        /// <summary>
        /// Converts a holiday definition. The appraisal goes through ToHolidayAppraisal, which
        /// throws for anything other than full or half.
        /// </summary>
        public static HolidayDefinitionDto ToHolidayDefinitionDto(TMWebModel.Holiday.Definition.HolidayDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new HolidayDefinitionDto
                   {
                       Id = dto.Id,
                       Appraisal = ToHolidayAppraisal(dto.Appraisal),
                       IsPredefined = dto.IsPredefined,
                       Name = dto.Name
                   };
        }

        /// <summary>
        /// Maps day validity member by member, each onto the exporter member of the same name. Any
        /// other value throws, which fails the day and with it the whole time balance list.
        /// </summary>
        private static WorkingDayValidityType ToWorkingDayValidityType(TMWebModel.Calculation.WorkingDay.WorkingDayValidityType workingDayValidityType)
        {
            switch (workingDayValidityType)
            {
                case TMWebModel.Calculation.WorkingDay.WorkingDayValidityType.Valid: return WorkingDayValidityType.Valid;
                case TMWebModel.Calculation.WorkingDay.WorkingDayValidityType.ContractIsNotAvailable: return WorkingDayValidityType.ContractIsNotAvailable;
                case TMWebModel.Calculation.WorkingDay.WorkingDayValidityType.WorkScheduleForContractIsNotAvailable: return WorkingDayValidityType.WorkScheduleForContractIsNotAvailable;

                case TMWebModel.Calculation.WorkingDay.WorkingDayValidityType.NoAssignedShiftGroupForShiftSchedule: return WorkingDayValidityType.NoAssignedShiftGroupForShiftSchedule;
                case TMWebModel.Calculation.WorkingDay.WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule: return WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule;
                case TMWebModel.Calculation.WorkingDay.WorkingDayValidityType.NoShiftWorker: return WorkingDayValidityType.NoShiftWorker;

                default: throw new NotSupportedException($"not implemented for {workingDayValidityType}");
            }
        }

        private static HolidayAppraisalType ToHolidayAppraisal(TMWebModel.Holiday.HolidayAppraisal holidayAppraisal)
        {
            switch (holidayAppraisal)
            {
                case TMWebModel.Holiday.HolidayAppraisal.Full: return HolidayAppraisalType.Full;
                case TMWebModel.Holiday.HolidayAppraisal.Half: return HolidayAppraisalType.Half;

                // Only the full and half appraisals exist in the export, and
                // both day and holiday definition conversion depend on this switch.
                default: throw new NotSupportedException($"not implemented for {holidayAppraisal}");
            }
        }

        /// <summary>
        /// Converts one evaluated absence into its cause's abbreviation, its credited hours and its
        /// day evaluation. Absence and its AbsenceCause are read with no check, so both must be
        /// present.
        /// </summary>
        private static EvaluatedAbsenceOfTimeBalanceListDayDto ToEvaluatedAbsenceOfTimeBalanceListDayDto(TMWebModel.Absence.Evaluation.EvaluatedAbsenceDto evaluatedAbsence)
        {
            CheckUtils.EnsureNotNull(evaluatedAbsence);

            return new EvaluatedAbsenceOfTimeBalanceListDayDto
                   {
                       AbsenceCauseAbbreviation = evaluatedAbsence.Absence.AbsenceCause.Abbreviation,
                       CreditedHours = evaluatedAbsence.CreditedHours,
                       DayEvaluation = ToAbsenceDayEvaluationResultType(evaluatedAbsence.DayEvaluation)
                   };
        }

        private static AbsenceDayEvaluationResultType ToAbsenceDayEvaluationResultType(TMWebModel.Absence.Evaluation.AbsenceDayEvaluationResultType dayEvaluation)
        {
            switch (dayEvaluation)
            {
                case TMWebModel.Absence.Evaluation.AbsenceDayEvaluationResultType.Full: return AbsenceDayEvaluationResultType.Full;
                case TMWebModel.Absence.Evaluation.AbsenceDayEvaluationResultType.Half: return AbsenceDayEvaluationResultType.Half;

                // Only full and half day evaluations are mapped, and any other value fails the
                // absence conversion.
                default: throw new NotSupportedException($"not implemented for {dayEvaluation}");
            }
        }

        /// <summary>
        /// Converts one booking pair. Validity is always translated. Each booking and the adjusted
        /// working time are converted only when present, so a pair whose first booking is missing
        /// exports First as null.
        /// </summary>
        private static TimeBookingPairOfTimeBalanceListDto ToTimeBookingPairOfTimeBalanceListDto(TMWebModel.TimeBooking.TimeBookingPairDto timeBookingPair)
        {
            CheckUtils.EnsureNotNull(timeBookingPair);

            return new TimeBookingPairOfTimeBalanceListDto
                   {
                       Validity = ToWorkingTimeBookingPairValidityType(timeBookingPair.Validity),
                       First = timeBookingPair.First != null ? ToTimeBookingOfTimeBalanceListDto(timeBookingPair.First) : null,
                       Second = timeBookingPair.Second != null ? ToTimeBookingOfTimeBalanceListDto(timeBookingPair.Second) : null,
                       AdjustedBookedWorkingTime = timeBookingPair.AdjustedBookedWorkingTime != null ? ToAdjustedBookedWorkingTimeOverviewDto(timeBookingPair.AdjustedBookedWorkingTime) : null
                   };
        }
        
        private static WorkingTimeBookingPairValidityType ToWorkingTimeBookingPairValidityType(TMWebModel.TimeBooking.WorkingTimeBookingPairValidityType workingTimeBookingPairValidityType)
        {
            switch (workingTimeBookingPairValidityType)
            {
                case TMWebModel.TimeBooking.WorkingTimeBookingPairValidityType.Valid: return WorkingTimeBookingPairValidityType.Valid;
                case TMWebModel.TimeBooking.WorkingTimeBookingPairValidityType.FirstBookingIsMissing: return WorkingTimeBookingPairValidityType.FirstBookingIsMissing;
                case TMWebModel.TimeBooking.WorkingTimeBookingPairValidityType.SecondBookingIsMissing: return WorkingTimeBookingPairValidityType.SecondBookingIsMissing;
                
                // Valid and a missing first or second booking are the only pair states the export knows.
                default: throw new NotSupportedException($"not implemented for {workingTimeBookingPairValidityType}");
            }
        }

        /// <summary>
        /// Copies one booking's type, calculation timestamp and its supplemented, edited and
        /// staff-created flags. The booking type goes through ToBookingType.
        /// </summary>
        private static TimeBookingOfTimeBalanceListDto ToTimeBookingOfTimeBalanceListDto(TMWebModel.TimeBooking.TimeBookingDto timeBooking)
        {
            CheckUtils.EnsureNotNull(timeBooking);

            return new TimeBookingOfTimeBalanceListDto
                   {
                       BookingType = ToBookingType(timeBooking.BookingType),
                       CalculationTimestamp = timeBooking.CalculationTimestamp,
                       IsSupplemented = timeBooking.IsSupplemented,
                       IsEdited = timeBooking.IsEdited,
                       IsStaffCreatorOfBooking = timeBooking.IsStaffCreatorOfBooking
                   };
        }

        private static BookingType ToBookingType(TMWebModel.BookingType bookingType)
        {
            switch (bookingType)
            {
                case TMWebModel.BookingType.CommonWorkBooking: return BookingType.CommonWorkBooking;
                case TMWebModel.BookingType.Come: return BookingType.Come;
                case TMWebModel.BookingType.Go: return BookingType.Go;
                case TMWebModel.BookingType.OfficialAbsence: return BookingType.OfficialAbsence;

                // Every other booking type is rejected, because the export booking type has no
                // counterpart for it. A day holding such a booking fails the whole conversion.
                default: throw new NotSupportedException($"not implemented for {bookingType}");
            }
        }

        /// <summary>
        /// Maps a result column type by member name. The target enum is the one named by the using
        /// alias at the top of the file, from the staff info configuration model. A member added on
        /// either side needs a case here, or any configuration that uses it throws
        /// NotSupportedException.
        /// </summary>
        private static WorkingDayEvaluationResultColumnType ToWorkingDayEvaluationResultColumnType(TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType type)
        {
            switch (type)
            {
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.TotalBookedWorkingTimes: return WorkingDayEvaluationResultColumnType.TotalBookedWorkingTimes;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.TotalBookedWorkingTimesDeduction: return WorkingDayEvaluationResultColumnType.TotalBookedWorkingTimesDeduction;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.TotalTimeOfDay: return WorkingDayEvaluationResultColumnType.TotalTimeOfDay;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.TotalTimeOfWeek: return WorkingDayEvaluationResultColumnType.TotalTimeOfWeek;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.AllocatedTime: return WorkingDayEvaluationResultColumnType.AllocatedTime;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.BookedBreaks: return WorkingDayEvaluationResultColumnType.BookedBreaks;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.BreakCorrection: return WorkingDayEvaluationResultColumnType.BreakCorrection;
                // Break, BookedBreaks and BreakCorrection are three separate columns, and each
                // maps to the member of the same name.
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.Break: return WorkingDayEvaluationResultColumnType.Break;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.WorkingTimesCorrection: return WorkingDayEvaluationResultColumnType.WorkingTimesCorrection;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.AbsenceTime: return WorkingDayEvaluationResultColumnType.AbsenceTime;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.BalanceChangeWithoutTimeAccountCorrection: return WorkingDayEvaluationResultColumnType.BalanceChangeWithoutTimeAccountCorrection;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.TimeAccountCorrection: return WorkingDayEvaluationResultColumnType.TimeAccountCorrection;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.Balance: return WorkingDayEvaluationResultColumnType.Balance;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.OfficialAbsenceTime: return WorkingDayEvaluationResultColumnType.OfficialAbsenceTime;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.MandatoryOvertime: return WorkingDayEvaluationResultColumnType.MandatoryOvertime;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.PremiumDefinition: return WorkingDayEvaluationResultColumnType.PremiumDefinition;
                case TMWebModel.StaffDataExport.WorkingDayEvaluationResultColumnType.DailyShiftScheduleInfo: return WorkingDayEvaluationResultColumnType.DailyShiftScheduleInfo;

                default: throw new NotSupportedException($"not implemented for {type}");
            }
        }

        /// <summary>
        /// Copies the working time after adjustments and the correction of a booking pair. Nothing
        /// is recomputed.
        /// </summary>
        private static AdjustedBookedWorkingTimeOverviewDto ToAdjustedBookedWorkingTimeOverviewDto(TMWebModel.TimeBooking.AdjustedBookedWorkingTimeOverviewDto adjustedBookedWorkingTime)
        {
            CheckUtils.EnsureNotNull(adjustedBookedWorkingTime);

            return new AdjustedBookedWorkingTimeOverviewDto
                   {
                       WorkingTimeAfterAdjustments = adjustedBookedWorkingTime.WorkingTimeAfterAdjustments,
                       Correction = adjustedBookedWorkingTime.Correction
                   };
        }

        /// <summary>
        /// Converts a per-day premium evaluation. OverallPremium and OverallPremiumBase are copied,
        /// and the per-definition results are read from DefinitionEvaluations.
        /// </summary>
        private static PremiumEvaluationOfTimeBalanceListDto ToPremiumEvaluationOfTimeBalanceListDto(PremiumEvaluationDto premiumEvaluation)
        {
            CheckUtils.EnsureNotNull(premiumEvaluation);

            var premiumEvaluationDto = new PremiumEvaluationOfTimeBalanceListDto
                                       {
                                           OverallPremium = premiumEvaluation.OverallPremium,
                                           OverallPremiumBase = premiumEvaluation.OverallPremiumBase
                                       };

            // Builds one exporter entry per definition result in source order, copying its
            // definition id, premium and premium base. A null collection becomes an empty sequence
            // instead of null.
            premiumEvaluationDto.DefinitionEvaluations = premiumEvaluation.DefinitionEvaluations?.Select(definitionEvaluation => new TMWebExporter.Model.Premium.PremiumDefinitionEvaluationDto
                                     {
                                         PremiumDefinitionId = definitionEvaluation.PremiumDefinitionId,
                                         Premium = definitionEvaluation.Premium,
                                         PremiumBase = definitionEvaluation.PremiumBase
                                     })
                                     .ToList() ?? Enumerable.Empty<TMWebExporter.Model.Premium.PremiumDefinitionEvaluationDto>();

            return premiumEvaluationDto;
        }

        /// <summary>
        /// Has the same shape as the per-day overload, but for a summed evaluation whose
        /// per-definition results are in PremiumDefinitionEvaluations. Overload resolution picks
        /// between the two from the static type of the argument.
        /// </summary>
        private static PremiumEvaluationOfTimeBalanceListDto ToPremiumEvaluationOfTimeBalanceListDto(SummedPremiumEvaluationDto premiumEvaluation)
        {
            CheckUtils.EnsureNotNull(premiumEvaluation);

            var premiumEvaluationDto = new PremiumEvaluationOfTimeBalanceListDto
                                       {
                                           OverallPremium = premiumEvaluation.OverallPremium,
                                           OverallPremiumBase = premiumEvaluation.OverallPremiumBase
                                       };

            // As in the other overload, a null collection becomes an empty sequence, and each
            // result keeps its definition id, premium and premium base.
            premiumEvaluationDto.DefinitionEvaluations = premiumEvaluation.PremiumDefinitionEvaluations?.Select(definitionEvaluation => new TMWebExporter.Model.Premium.PremiumDefinitionEvaluationDto
                                                                                                                {
                                                                                                                    PremiumDefinitionId = definitionEvaluation.PremiumDefinitionId,
                                                                                                                    Premium = definitionEvaluation.Premium,
                                                                                                                    PremiumBase = definitionEvaluation.PremiumBase
                                                                                                                })
                                                                                                .ToList() ?? Enumerable.Empty<TMWebExporter.Model.Premium.PremiumDefinitionEvaluationDto>();

            return premiumEvaluationDto;
        }

        /// <summary>
        /// Maps the period selection type by name. Dates, Months, Month and Year are the only
        /// accepted values, and any other value throws.
        /// </summary>
        private static TMWebExporter.Model.Evaluation.PeriodSelection.PeriodSelectionType ToPeriodSelectionType(PeriodSelectionType periodSelectionType)
        {
            switch (periodSelectionType)
            {
                case PeriodSelectionType.Dates: return TMWebExporter.Model.Evaluation.PeriodSelection.PeriodSelectionType.Dates;
                case PeriodSelectionType.Months: return TMWebExporter.Model.Evaluation.PeriodSelection.PeriodSelectionType.Months;
                case PeriodSelectionType.Month: return TMWebExporter.Model.Evaluation.PeriodSelection.PeriodSelectionType.Month;
                case PeriodSelectionType.Year: return TMWebExporter.Model.Evaluation.PeriodSelection.PeriodSelectionType.Year;
                
                default: throw new NotSupportedException($"not implemented for {periodSelectionType}");
            }
        }

        /// <summary>
        /// Converts a month range. The month type goes through ToMonthType, and both ends go
        /// through ToMonthDto, so the type is kept once at range level while each end carries only
        /// a year and a month.
        /// </summary>
        private static CalculationMonthRangeDto_Common ToCalculationMonthRangeDto(CalculationMonthRangeDto calculationMonthRangeDto)
        {
            CheckUtils.EnsureNotNull(calculationMonthRangeDto, calculationMonthRangeDto.From, calculationMonthRangeDto.To);

            return new CalculationMonthRangeDto_Common
                   {
                       Type = ToMonthType(calculationMonthRangeDto.Type),
                       From = ToMonthDto(calculationMonthRangeDto.From),
                       To = ToMonthDto(calculationMonthRangeDto.To),
                   };
        }

        /// <summary>
        /// Turns a calculation month into a plain year and month. Its own month type is not carried
        /// over.
        /// </summary>
        private static MonthDto_Common ToMonthDto(CalculationMonthDto calculationMonthDto)
        {
            CheckUtils.EnsureNotNull(calculationMonthDto);

            return new MonthDto_Common
                   {
                       Year = calculationMonthDto.Year.ToYear(),
                       YearMonth = calculationMonthDto.YearMonth
                   };
        }

        private static MonthType_Common ToMonthType(MonthType monthType)
        {
            switch (monthType)
            {
                case MonthType.CalendarMonth: return MonthType_Common.CalendarMonth;
                case MonthType.EvaluationMonth: return MonthType_Common.EvaluationMonth;

                // Only calendar and evaluation months are mapped. Both range and single-month
                // conversion throw on anything else.
                default: throw new NotSupportedException($"not implemented for {monthType}");
            }
        }

        /// <summary>
        /// Converts the complete master data of a staff member in five sections, and passes all
        /// five to the guard. Only two values are translated: the salutation through ToGenderType,
        /// which throws for anything other than male or female, and the nullable contract type
        /// through ToContractType.
        /// </summary>
        private static StaffMasterDataDto ToStaffMasterDataDto(TMWebModel.Staff.MasterData.StaffMasterDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto, dto.Common, dto.ContactDetails, dto.Accounting, dto.Leave, dto.Misc);

            // Apart from the NFC token, which is converted only when present, and the two enum
            // values, every field is copied as stored. Custom values are copied into a new list in
            // source order.
            return new StaffMasterDataDto
                   {
                       Common = new CommonStaffMasterDataDto
                                {
                                    BirthDate = dto.Common.BirthDate,
                                    CommencementOfWorkDate = dto.Common.CommencementOfWorkDate,
                                    Forename = dto.Common.Forename,
                                    IdentificationToken = dto.Common.IdentificationToken,
                                    LeavingDate = dto.Common.LeavingDate,
                                    NfcIdentificationToken = dto.Common.NfcIdentificationToken != null ? NfcIdentificationTokenUtils.ConvertToBigIntegerString(dto.Common.NfcIdentificationToken) : null,
                                    Salutation = ToGenderType(dto.Common.Salutation),
                                    StaffNumber = dto.Common.StaffNumber,
                                    Surname = dto.Common.Surname,
                                    Title = dto.Common.Title
                                },
                       ContactDetails = new ContactDetailsStaffMasterDataDto
                                        {
                                            Country = dto.ContactDetails.Country,
                                            Email = dto.ContactDetails.Email,
                                            IsEmailOnlyInformative = dto.ContactDetails.IsEmailOnlyInformative,
                                            HouseNumber = dto.ContactDetails.HouseNumber,
                                            MobilePhoneNumber = dto.ContactDetails.MobilePhoneNumber,
                                            PostalCode = dto.ContactDetails.PostalCode,
                                            State = dto.ContactDetails.State,
                                            Street = dto.ContactDetails.Street,
                                            TelephoneNumber = dto.ContactDetails.TelephoneNumber,
                                            Town = dto.ContactDetails.Town
                                        },
                       Accounting = new AccountingStaffMasterDataDto
                                    {
                                        AmountOfChildren = dto.Accounting.AmountOfChildren,
                                        Bank = dto.Accounting.Bank,
                                        BIC = dto.Accounting.BIC,
                                        Citizenship = dto.Accounting.Citizenship,
                                        Depositor = dto.Accounting.Depositor,
                                        HealthInsuranceCompany = dto.Accounting.HealthInsuranceCompany,
                                        HealthInsuranceNumber = dto.Accounting.HealthInsuranceNumber,
                                        IBAN = dto.Accounting.IBAN,
                                        MaritalStatus = dto.Accounting.MaritalStatus,
                                        NationalInsuranceNumber = dto.Accounting.NationalInsuranceNumber,
                                        ReligiousDenomination = dto.Accounting.ReligiousDenomination
                                    },
                       Leave = new LeaveStaffMasterDataDto
                               {
                                   IsHandicapped = dto.Leave.IsHandicapped
                               },
                       Misc = new MiscStaffMasterDataDto
                              {
                                  ContractType = ToContractType(dto.Misc.ContractType),
                                  CustomStaffMasterDataValues = dto.Misc.CustomStaffMasterDataValues.Select(x => new TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.CustomStaffMasterDataValueDto
                                                                                                                 {
                                                                                                                     DefinitionId = x.DefinitionId,
                                                                                                                     Value = x.Value
                                                                                                                 })
                                                                   .ToList(),
                                  Occupation = dto.Misc.Occupation,
                                  Qualification = dto.Misc.Qualification
                              }
                   };
        }

        /// <summary>
        /// Maps the salutation. Only Male and Female are mapped, so a record with any other
        /// salutation fails ToStaffMasterDataDto and with it the staff data report entry.
        /// </summary>
        private static GenderType ToGenderType(TMWebModel.Staff.MasterData.GenderType genderType)
        {
            switch (genderType)
            {
                case TMWebModel.Staff.MasterData.GenderType.Male: return GenderType.Male;
                case TMWebModel.Staff.MasterData.GenderType.Female: return GenderType.Female;

                default: throw new NotSupportedException($"not implemented for {genderType}");
            }
        }

        /// <summary>
        /// Maps an optional contract type. A missing value stays null, while a present value
        /// outside the five listed members throws.
        /// </summary>
        private static TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.ContractType? ToContractType(ContractType? contractType)
        {
            // Checked first because the switch reads Value, and Value on an empty nullable throws
            // InvalidOperationException.
            if(!contractType.HasValue)
            {
                return null;
            }
            
            // Each of the five contract kinds maps by name to the exporter's contract type.
            switch (contractType.Value)
            {
                case ContractType.FullTime: return TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.ContractType.FullTime;
                case ContractType.PartTime: return TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.ContractType.PartTime;
                case ContractType.Apprentice: return TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.ContractType.Apprentice;
                case ContractType.MarginalPartTime: return TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.ContractType.MarginalPartTime;
                case ContractType.TemporaryAssistant: return TMWebExporter.Model.Evaluation.StaffDataReport.MasterData.ContractType.TemporaryAssistant;

                default: throw new NotSupportedException($"not implemented for {contractType.Value}");
            }
        }

        /// <summary>
        /// Converts a contract assignment. End is set only when the last day was explicitly set.
        /// Otherwise it is null even when LastDayOfAssignment holds a value, so an open-ended
        /// assignment exports with no end date.
        /// </summary>
        private static ContractAssignmentDto ToContractAssignmentDto(TMWebModel.Contract.ContractAssignmentDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new ContractAssignmentDto
                   {
                       ContractId = dto.ContractId,
                       Start = dto.StartOfAssignment,
                       End = dto.IsLastDayOfAssignmentExplicitlySet ? dto.LastDayOfAssignment : (Itenso.TimePeriod.Date?)null
                   };
        }

        /// <summary>
        /// Reduces a user to its id and user name.
        /// </summary>
        private static BasicUserDto ToBasicUserDto(TMWebModel.User.UserDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new BasicUserDto
                   {
                       Id = dto.Id,
                       UserName = dto.UserName
                   };
        }
        
        /// <summary>
        /// Copies all twelve sums of the time account list unchanged, including the premium sum and
        /// the seven correction sums.
        /// </summary>
        private static TimeAccountSumForTimeAccountListDto ToTimeAccountSumForTimeAccountListDto(TMWebModel.TimeAccount.TimeAccountList.TimeAccountSumForTimeAccountListDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new TimeAccountSumForTimeAccountListDto
                   {
                       Absence = dto.Absence,
                       AllocatedTime = dto.AllocatedTime,
                       AutoFixedTimeAccountCorrection = dto.AutoFixedTimeAccountCorrection,
                       AutoIncludedOvertimeTimeAccountCorrection = dto.AutoIncludedOvertimeTimeAccountCorrection,
                       AutoVariableTimeAccountCorrection = dto.AutoVariableTimeAccountCorrection,
                       FixedTimeAccountCorrection = dto.FixedTimeAccountCorrection,
                       HolidayTimeAccountCorrection = dto.HolidayTimeAccountCorrection,
                       PremiumTimeAccountCorrection = dto.PremiumTimeAccountCorrection,
                       Premium = dto.Premium,
                       TotalTime = dto.TotalTime,
                       TotalTimeWithAbsence = dto.TotalTimeWithAbsence,
                       VariableTimeAccountCorrection = dto.VariableTimeAccountCorrection,
                   };
        }

        /// <summary>
        /// Converts a single calculation month. Unlike ToMonthDto, it keeps the month type.
        /// YearMonth becomes Month, and the year goes through ToYear().
        /// </summary>
        private static CalculationMonthDto_Common ToCalculationMonth(CalculationMonthDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new CalculationMonthDto_Common
                   {
                       Type = ToMonthType(dto.Type),
                       Month = dto.YearMonth,
                       Year = dto.Year.ToYear()
                   };
        }

        /// <summary>
        /// Copies a manual variable correction: the hours it credits on its working day, plus its
        /// id, comment and staff.
        /// </summary>
        private static VariableTimeAccountCorrectionDto ToVariableTimeAccountCorrectionDto(TMWebModel.TimeAccountCorrection.VariableTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new VariableTimeAccountCorrectionDto
                   {
                       Id = dto.Id,
                       Comment = dto.Comment,
                       CreditedHours = dto.CreditedHours,
                       StaffId = dto.StaffId,
                       WorkingDay = dto.WorkingDay
                   };
        }

        /// <summary>
        /// Copies a manual fixed correction, which holds a fixed balance for its working day
        /// instead of credited hours.
        /// </summary>
        private static FixedTimeAccountCorrectionDto ToFixedTimeAccountCorrectionDto(TMWebModel.TimeAccountCorrection.FixedTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new FixedTimeAccountCorrectionDto
                   {
                       Id = dto.Id,
                       Comment = dto.Comment,
                       FixedBalance = dto.FixedBalance,
                       StaffId = dto.StaffId,
                       WorkingDay = dto.WorkingDay
                   };
        }

        /// <summary>
        /// Copies an automatic variable correction with its credited times, definition value and
        /// both balance bounds.
        /// </summary>
        private static AutoVariableTimeAccountCorrectionDto ToAutoVariableTimeAccountCorrectionDto(TMWebModel.TimeAccountCorrection.Auto.AutoVariableTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new AutoVariableTimeAccountCorrectionDto
                   {
                       Id = dto.Id,
                       Comment = dto.Comment,
                       StaffId = dto.StaffId,
                       WorkingDay = dto.WorkingDay,
                       CreditedTimes = dto.CreditedTimes,
                       DefinitionValue = dto.DefinitionValue,
                       LowerBalanceBound = dto.LowerBalanceBound,
                       UpperBalanceBound = dto.UpperBalanceBound
                   };
        }

        /// <summary>
        /// Copies an automatic fixed correction. Unlike the variable kind, it carries only the
        /// upper balance bound.
        /// </summary>
        private static AutoFixedTimeAccountCorrectionDto ToAutoFixedTimeAccountCorrectionDto(TMWebModel.TimeAccountCorrection.Auto.AutoFixedTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new AutoFixedTimeAccountCorrectionDto
                   {
                       Id = dto.Id,
                       Comment = dto.Comment,
                       StaffId = dto.StaffId,
                       WorkingDay = dto.WorkingDay,
                       CreditedTimes = dto.CreditedTimes,
                       DefinitionValue = dto.DefinitionValue,
                       UpperBalanceBound = dto.UpperBalanceBound
                   };
        }

        /// <summary>
        /// Copies an automatic included overtime correction. It has no definition value and no
        /// bounds, only its credited times.
        /// </summary>
        private static AutoIncludedOvertimeTimeAccountCorrectionDto ToAutoIncludedOvertimeTimeAccountCorrectionDto(TMWebModel.TimeAccountCorrection.Auto.AutoIncludedOvertimeTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new AutoIncludedOvertimeTimeAccountCorrectionDto
            {
                Id = dto.Id,
                Comment = dto.Comment,
                StaffId = dto.StaffId,
                WorkingDay = dto.WorkingDay,
                CreditedTimes = dto.CreditedTimes
            };
        }

        /// <summary>
        /// Maps the calculated chronological state by name. This switch never returns Home;
        /// ToDayOfTimeBalanceListDto sets Home itself for relevant past days and calls this method
        /// only for the other cases.
        /// </summary>
        private static WorkingDayChronologicalStateType ToWorkingDayChronologicalStateType(TMWebModel.Calculation.WorkingDay.WorkingDayChronologicalStateType chronologicalState)
        {
            switch (chronologicalState)
            {
                case TMWebModel.Calculation.WorkingDay.WorkingDayChronologicalStateType.PastWorkingDay: return WorkingDayChronologicalStateType.PastWorkingDay;
                case TMWebModel.Calculation.WorkingDay.WorkingDayChronologicalStateType.CurrentWorkingDay: return WorkingDayChronologicalStateType.CurrentWorkingDay;
                case TMWebModel.Calculation.WorkingDay.WorkingDayChronologicalStateType.ProspectiveWorkingDay: return WorkingDayChronologicalStateType.ProspectiveWorkingDay;
                case TMWebModel.Calculation.WorkingDay.WorkingDayChronologicalStateType.Unknown: return WorkingDayChronologicalStateType.Unknown;

                default: throw new NotSupportedException($"not implemented for {chronologicalState}");
            }
        }
    }
}
