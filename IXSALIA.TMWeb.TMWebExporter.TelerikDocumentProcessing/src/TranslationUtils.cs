/*
 * Turns enum values from the month, time balance list column, result, error, weekday, holiday,
 * gender, contract and staff info models into display text taken from the project's resource
 * strings. Each method is one switch with one case per supported member, and each case returns a
 * single resource entry. The methods share no state and can be called in any order. A member
 * without a case reaches the default branch and throws instead of returning a fallback, and so
 * does a value cast from an out-of-range integer. Adding a member to one of these enums therefore
 * needs a matching case here before that member can be rendered.
 */
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData;
using IXSALIA.TMWeb.TMWebExporter.Model.Holiday;
using IXSALIA.TMWeb.TMWebExporter.Model.Result;
using IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo;
using System;
using Itenso.TimePeriod;
using Column = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList.Column;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing
{
	
	/// <summary>
	/// The resource strings are looked up on each call and not stored here, so the text follows
	/// whatever resource culture is in effect when the call is made.
	/// </summary>
	internal static class TranslationUtils
	{
		#region Conversion Methods

		/// <summary>
		/// Maps the twelve Itenso YearMonth members to month names. It is the only method here that
		/// throws NotSupportedException instead of NotImplementedException, so a caller that
		/// catches one of these types will not catch the other.
		/// </summary>
		public static string ConvertMappingMonth (Itenso.TimePeriod.YearMonth month)
		{
			switch (month) 
			{
				case YearMonth.January:
					return Properties.Resources.MonthJanuary;
				case YearMonth.February:
					return Properties.Resources.MonthFebruary;
				case YearMonth.March:
					return Properties.Resources.MonthMarch;
				case YearMonth.April:
					return Properties.Resources.MonthApril;
				case YearMonth.May:
					return Properties.Resources.MonthMay;
				case YearMonth.June:
					return Properties.Resources.MonthJune;
				case YearMonth.July:
					return Properties.Resources.MonthJuly;
				case YearMonth.August:
					return Properties.Resources.MonthAugust;
				case YearMonth.September:
					return Properties.Resources.MonthSeptember;
				case YearMonth.October:
					return Properties.Resources.MonthOctober;
				case YearMonth.November:
					return Properties.Resources.MonthNovember;
				case YearMonth.December:
					return Properties.Resources.MonthDecember;
				// Reached only by a value outside the twelve named months, such as (YearMonth)13,
				// and the message then shows that number.
				default:
					throw new NotSupportedException($"Unvalid month {month}");

			}
		}

		/// <summary>
		/// Gives the header caption for a time balance list column. The caption depends only on the
		/// column type, so two columns of the same type get the same header text.
		/// </summary>
		public static string TranslateTimeBalanceListColumnType (Column.ColumnType columnType)
		{
			switch (columnType) {
				case Column.ColumnType.Date:
					return Properties.Resources.TimeBalanceListHeader_Date;
				case Column.ColumnType.MandatoryOvertimeAndHoliday:
					return Properties.Resources.TimeBalanceListHeader_MandatoryOvertimeAndHoliday;
				case Column.ColumnType.AbsenceAbbreviation:
					return Properties.Resources.TimeBalanceListHeader_AbsenceAbbreviation;
				case Column.ColumnType.DailyShiftScheduleInfo:
					return Properties.Resources.TimeBalanceListHeader_DailyShiftScheduleInfo;
				case Column.ColumnType.RawDurationOfPair:
					return Properties.Resources.TimeBalanceListHeader_RawDurationOfPair;
				case Column.ColumnType.TotalBookedWorkingTimes:
					return Properties.Resources.TimeBalanceListHeader_TotalBookedWorkingTimes;
				case Column.ColumnType.TotalBookedWorkingTimesDeduction:
					return Properties.Resources.TimeBalanceListHeader_TotalBookedWorkingTimesDeduction;
				case Column.ColumnType.TotalTimeOfDay:
					return Properties.Resources.TimeBalanceListHeader_TotalTimeOfDay;
				case Column.ColumnType.TotalTimeOfWeek:
					return Properties.Resources.TimeBalanceListHeader_TotalTimeOfWeek;
				case Column.ColumnType.AllocatedTime:
					return Properties.Resources.TimeBalanceListHeader_AllocatedTime;
				case Column.ColumnType.BookedPair:
					return Properties.Resources.TimeBalanceListHeader_BookedPair;
				case Column.ColumnType.AdjustedPair:
					return Properties.Resources.TimeBalanceListHeader_AdjustedPair;
				case Column.ColumnType.Weekday:
					return Properties.Resources.TimeBalanceListHeader_Weekday;
				case Column.ColumnType.BookedBreaks:
					return Properties.Resources.TimeBalanceListHeader_BookedBreaks;
				case Column.ColumnType.BreakCorrection:
					return Properties.Resources.TimeBalanceListHeader_BreakCorrection;
				case Column.ColumnType.Break:
					return Properties.Resources.TimeBalanceListHeader_Break;
				case Column.ColumnType.WorkingTimesCorrection:
					return Properties.Resources.TimeBalanceListHeader_WorkingTimesCorrection;
				case Column.ColumnType.AbsenceTime:
					return Properties.Resources.TimeBalanceListHeader_AbsenceTime;
				case Column.ColumnType.BalanceChangeWithoutTimeAccountCorrection:
					return Properties.Resources.TimeBalanceListHeader_BalanceChangeWithoutTimeAccountCorrection;
				case Column.ColumnType.TimeAccountCorrection:
					return Properties.Resources.TimeBalanceListHeader_TimeAccountCorrection;
				case Column.ColumnType.Balance:
					return Properties.Resources.TimeBalanceListHeader_Balance;
				case Column.ColumnType.OfficialAbsenceTime:
					return Properties.Resources.TimeBalanceListHeader_OfficialAbsenceTime;
				case Column.ColumnType.MandatoryOvertime:
					return Properties.Resources.TimeBalanceListHeader_MandatoryOvertime;
				// A member added to Column.ColumnType without a case here compiles, but it fails
				// at run time with NotImplementedException when it is translated.
				default:
					throw new System.NotImplementedException (String.Format ("not implemented for {0}", columnType));
			}
		}

		/// <summary>
		/// Text for the error kind of a whole run. Three of the eight cases cover a mail address
		/// that is not set: an individual one, the executing user's and a specific staff member's.
		/// </summary>
		public static string TranslateOverallErrorType (OverallErrorType overallErrorType)
		{
			switch (overallErrorType) {
				case OverallErrorType.InternalError:
					return Properties.Resources.OverallErrorType_InternalError;
				case OverallErrorType.StaffInfoExecutionFailed:
					return Properties.Resources.OverallErrorType_StaffInfoExecutionFailed;
				case OverallErrorType.CannotCreateMergedFile:
					return Properties.Resources.OverallErrorType_CannotCreateMergedFile;
				case OverallErrorType.CannotAssembleCalculationBase:
					return Properties.Resources.OverallErrorType_CannotAssembleCalculationBase;
				case OverallErrorType.CannotSendMailsBasedOnProvisioningConfiguration:
					return Properties.Resources.OverallErrorType_CannotSendMailsBasedOnProvisioningConfiguration;
				case OverallErrorType.CannotSendMailToNotSetIndividualEmailAddress:
					return Properties.Resources.OverallErrorType_CannotSendMailToNotSetIndividualEmailAddress;
				case OverallErrorType.CannotSendMailToNotSetEmailAddressOfExecutingUser:
					return Properties.Resources.OverallErrorType_CannotSendMailToNotSetEmailAddressOfExecutingUser;
				case OverallErrorType.CannotSendMailToNotSetEmailAddressOfSpecificStaff:
					return Properties.Resources.OverallErrorType_CannotSendMailToNotSetEmailAddressOfSpecificStaff;
				default:
					throw new System.NotImplementedException (String.Format ("not implemented for {0}", overallErrorType));
			}
		}

		/// <summary>
		/// The resource keys differ from the member names. PartiallySuccessful reads
		/// PartlySuccessful and Failed reads Unsuccessful, so look for those keys when changing the
		/// text.
		/// </summary>
		public static string TranslateOverallResultType (OverallResultType overallResultType)
		{
			switch (overallResultType) {
				case OverallResultType.Successful:
					return Properties.Resources.Successful;
				case OverallResultType.PartiallySuccessful:
					return Properties.Resources.PartlySuccessful;
				case OverallResultType.Failed:
					return Properties.Resources.Unsuccessful;
				default:
					throw new System.NotImplementedException (String.Format ("not implemented for {0}", overallResultType));
			}
		}

		/// <summary>
		/// Returns the short weekday resource, not the full name. System.DayOfWeek has exactly
		/// seven members, so the default branch is hit only by a cast integer such as (DayOfWeek)7.
		/// </summary>
		public static string Translate (DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek) {
				case DayOfWeek.Monday:
					return Properties.Resources.DayOfWeek_Short_Monday;
				case DayOfWeek.Tuesday:
					return Properties.Resources.DayOfWeek_Short_Tuesday;
				case DayOfWeek.Wednesday:
					return Properties.Resources.DayOfWeek_Short_Wednesday;
				case DayOfWeek.Thursday:
					return Properties.Resources.DayOfWeek_Short_Thursday;
				case DayOfWeek.Friday:
					return Properties.Resources.DayOfWeek_Short_Friday;
				case DayOfWeek.Saturday:
					return Properties.Resources.DayOfWeek_Short_Saturday;
				case DayOfWeek.Sunday:
					return Properties.Resources.DayOfWeek_Short_Sunday;
				default:
					throw new System.NotImplementedException (String.Format ("not implemented for {0}", dayOfWeek));
			}
		}

		/// <summary>
		/// Returns only an abbreviation for a full or half holiday appraisal, and any other member
		/// throws.
		/// </summary>
		public static string TranslateHolidayAppraisal (HolidayAppraisalType holidayAppraisalType)
		{
			switch (holidayAppraisalType) {
				case HolidayAppraisalType.Full:
					return Properties.Resources.HolidayAppraisalType_Full_Abbreviation;
				case HolidayAppraisalType.Half:
					return Properties.Resources.HolidayAppraisalType_Half_Abbreviation;
				default:
					throw new System.NotImplementedException (String.Format ("not implemented for {0}", holidayAppraisalType));
			}
		}

		/// <summary>
		/// A missing gender yields an empty salutation instead of throwing, so the result can be
		/// concatenated directly. A gender that is set but is neither Male nor Female still throws.
		/// </summary>
		public static string TranslateGenderTypeAsSalutation (GenderType? genderType)
		{
			if (genderType == null) {
				return System.String.Empty;
			}

			// genderType is known to be non-null here, so the switch compares the value directly
			// against the enum members.
			switch (genderType) {
				case GenderType.Male:
					return Properties.Resources.SalutationType_DefaultForMale;
				case GenderType.Female:
					return Properties.Resources.SalutationType_DefaultForFemale;
				default:
					throw new System.NotImplementedException (String.Format ("not implemented for {0}", genderType));
			}
		}

		/// <summary>
		/// Covers five contract kinds. A contract type without a case throws instead of leaving the
		/// text empty.
		/// </summary>
		public static string TranslateContractType (ContractType contractType)
		{
			switch (contractType) {
				case ContractType.Apprentice:
					return Properties.Resources.ContractType_Apprentice;
				case ContractType.FullTime :
					return Properties.Resources.ContractType_FullTime;
				case ContractType.MarginalPartTime:
					return Properties.Resources.ContractType_MarginalPartTime;
				case ContractType.PartTime:
					return Properties.Resources.ContractType_PartTime;
				case ContractType.TemporaryAssistant:
					return Properties.Resources.ContractType_TemporaryAssistant;
				default:
					throw new System.NotImplementedException (String.Format ("not implemented for {0}", contractType));
			}
		}

		/// <summary>
		/// Describes why one staff member's info failed, split by stage: fetching data for the time
		/// balance list, time account or leave info, generating the documents, or sending the mail.
		/// </summary>
		public static string TranslateStaffInfoErrorType (StaffInfoErrorType staffInfoErrorType)
		{
			switch (staffInfoErrorType) {
				case StaffInfoErrorType.InternalError:
					return Properties.Resources.StaffInfoErrorType_InternalError;
				case StaffInfoErrorType.GetDataForTimeBalanceListFailed:
					return Properties.Resources.StaffInfoErrorType_GetDataForTimeBalanceListFailed;
				case StaffInfoErrorType.GetDataForTimeAccountInfoFailed:
					return Properties.Resources.StaffInfoErrorType_GetDataForTimeAccountInfoFailed;
				case StaffInfoErrorType.GetDataForLeaveInfoFailed:
					return Properties.Resources.StaffInfoErrorType_GetDataForLeaveInfoFailed;
				case StaffInfoErrorType.TimeBalanceListGenerationFailed:
					return Properties.Resources.StaffInfoErrorType_TimeBalanceListGenerationFailed;
				case StaffInfoErrorType.TimeAccountAndLeaveInfoGenerationFailed:
					return Properties.Resources.StaffInfoErrorType_TimeAccountAndLeaveInfoGenerationFailed;
				case StaffInfoErrorType.MailAddressNotDefined:
					return Properties.Resources.StaffInfoErrorType_MailAddressNotDefined;
				case StaffInfoErrorType.MailCouldNotBeSent:
					return Properties.Resources.StaffInfoErrorType_MailCouldNotBeSent;
				default:
					throw new System.NotImplementedException (String.Format ("not implemented for {0}", staffInfoErrorType));
			}
		}

		/// <summary>
		/// Only InformativeEmailAddress has text here, and every other validity detail type throws,
		/// so callers may pass only that member.
		/// </summary>
		internal static string TranslateStaffInfoInformationType (StaffInfoValidityDetailType staffInfoValidityDetailType)
		{
			switch (staffInfoValidityDetailType) {
				case StaffInfoValidityDetailType.InformativeEmailAddress:
					return Properties.Resources.StaffInfoInformationType_InformativeEmailAddress;
				default:
					throw new System.NotImplementedException (String.Format ("not implemented for {0}", staffInfoValidityDetailType));
			}
		}

		#endregion
	}
}
