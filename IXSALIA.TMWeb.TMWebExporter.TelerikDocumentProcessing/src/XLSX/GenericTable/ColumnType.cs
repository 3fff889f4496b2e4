/*
 * Names every column the spreadsheet tables can hold, grouped by table through a shared prefix:
 * credited times overview, staff data report, staff leave info and time account list. Only the
 * first member sets a value, so the four groups form one unbroken run of integers from 0 to 94. A
 * column's number therefore depends on its position in the whole list, not just within its own
 * group.
 */
namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable
{
    /// <summary>
    /// Every member after the first takes its value implicitly. Inserting, removing or reordering a
    /// member renumbers every member after it, so any code that stores or compares these as
    /// integers would see different numbers.
    /// </summary>
    public enum ColumnType
    {
        // ReSharper disable InconsistentNaming
        // Credited times overview table
        CreditedTimesOverview_StaffNumber = 0,
        CreditedTimesOverview_StaffName,
        CreditedTimesOverview_TotalBookedWorkingTimes,
        CreditedTimesOverview_TotalBookedBreaksTime,
        CreditedTimesOverview_TotalBreaksTimeCorrection,
        CreditedTimesOverview_TotalBreaksTime,
        CreditedTimesOverview_TotalTime,
        CreditedTimesOverview_TotalAbsenceTime,
        CreditedTimesOverview_TotalTimeWithAbsenceTime,
        CreditedTimesOverview_TotalAllocatedTime,
        CreditedTimesOverview_CarryOverWorkingTime,
        CreditedTimesOverview_TotalVariableTimeAccountCorrection,
        CreditedTimesOverview_TotalFixedTimeAccountCorrection,
        CreditedTimesOverview_TotalHolidayTimeAccountCorrection,
        CreditedTimesOverview_TotalPremiumTimeAccountCorrection,
        CreditedTimesOverview_TotalAutoVariableTimeAccountCorrection,
        CreditedTimesOverview_TotalAutoFixedTimeAccountCorrection,
        CreditedTimesOverview_TotalAutoIncludedOvertimeTimeAccountCorrection,
        CreditedTimesOverview_TotalOfficialAbsenceTime,
        CreditedTimesOverview_TotalPremiumOfPremiumDefinition,
        CreditedTimesOverview_IsValid,
        CreditedTimesOverview_CustomStaffMasterDataDefinition,
        // Staff data report table
        StaffDataReport_StaffNumber,
        StaffDataReport_Forename,
        StaffDataReport_Surname,
        StaffDataReport_Salutation,
        StaffDataReport_Title,
        StaffDataReport_IdentificationToken,
        StaffDataReport_NfcIdentificationToken,
        StaffDataReport_BirthDate,
        StaffDataReport_CommencementOfWorkDate,
        StaffDataReport_LeavingDate,
        StaffDataReport_Street,
        StaffDataReport_HouseNumber,
        StaffDataReport_PostalCode,
        StaffDataReport_Town,
        StaffDataReport_State,
        StaffDataReport_Country,
        StaffDataReport_TelephoneNumber,
        StaffDataReport_MobilePhoneNumber,
        StaffDataReport_Email,
        StaffDataReport_IsEmailOnlyInformative,
        StaffDataReport_MaritalStatus,
        StaffDataReport_AmountOfChildren,
        StaffDataReport_Citizenship,
        StaffDataReport_ReligiousDenomination,
        StaffDataReport_IBAN,
        StaffDataReport_BIC,
        StaffDataReport_Bank,
        StaffDataReport_Depositor,
        StaffDataReport_HealthInsuranceCompany,
        StaffDataReport_HealthInsuranceNumber,
        StaffDataReport_NationalInsuranceNumber,
        StaffDataReport_Occupation,
        StaffDataReport_Qualification,
        StaffDataReport_ContractType,
        StaffDataReport_CustomStaffMasterDataDefinition,
        StaffDataReport_UserName,
        StaffDataReport_IsAlloedToUseApps,
        StaffDataReport_ContractNumber,
        StaffDataReport_ContractName,
        StaffDataReport_ContractFrom,
        StaffDataReport_ContractTo,
        // Staff leave info table
        StaffLeaveInfo_StaffNumber,
        StaffLeaveInfo_StaffName,
        StaffLeaveInfo_BasicLeaveEntitlement,
        StaffLeaveInfo_AdditionalLeaveEntitlement,
        StaffLeaveInfo_InheritedLeaveEntitlement,
        StaffLeaveInfo_TotalLeaveEntitlement,
        StaffLeaveInfo_TakenLeave,
        StaffLeaveInfo_PlannedLeave,
        StaffLeaveInfo_PaidOffLeave,
        StaffLeaveInfo_ExpiredLeave,
        StaffLeaveInfo_TakenOverLeave,
        StaffLeaveInfo_ResidualLeave,
        StaffLeaveInfo_IsValid,
        StaffLeaveInfo_CustomStaffMasterDataDefinition,
        // Time account list
        TimeAccountList_StaffNumber,
        TimeAccountList_StaffName,
        TimeAccountList_BalanceBeforeMonth,
        TimeAccountList_TotalTime,
        TimeAccountList_Absence,
        TimeAccountList_TotalTimeWithAbsence,
        TimeAccountList_AllocatedTime,
        TimeAccountList_BalanceInMonth,
        TimeAccountList_VariableTimeAccountCorrection,
        TimeAccountList_FixedTimeAccountCorrection,
        TimeAccountList_HolidayTimeAccountCorrection,
        TimeAccountList_PremiumTimeAccountCorrection,
        TimeAccountList_AutoVariableTimeAccountCorrection,
        TimeAccountList_AutoFixedTimeAccountCorrection,
        TimeAccountList_AutoIncludedOvertimeTimeAccountCorrection,
        TimeAccountList_BalanceAfterMonth,
        TimeAccountList_Premium,
        /// <summary>
        /// This is the last member, with value 94. C# permits the trailing comma, and a member
        /// added after it would get 95 without shifting any existing value.
        /// </summary>
        TimeAccountList_CustomStaffMasterDataDefinition,
        // ReSharper restore InconsistentNaming
    }
}
