using System.ComponentModel;

namespace IXSALIA.TMWeb.TMWebException
{
    /// <summary>
    /// Each member's integer is its error code, and the gaps between numbers group related errors
    /// by area. Only the first members take implicit values, so from the first explicit number
    /// onward reordering lines does not change any code.
    /// </summary>
    public enum ExceptionType
    {
        /// <summary>
        /// Unknown is 0, the value of default(ExceptionType), so a field that was never set reads
        /// as Unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// This member and the next six take implicit values 1 to 7 in declaration order. Inserting
        /// or moving a line here renumbers every later member up to the first explicit assignment.
        /// </summary>
        ParametersAreInvalidException,
        NumberIsAlreadyUsedException,
        TimeBookingTimestampIsNotSupportedException,
        ShortNameIsAlreadyUsedException,
        NameIsAlreadyUsedException,
        EvaluationTimestampIsNotSupportedException,
        ObjectIsAssignedToStaffException,

        // UserRelated (100 - 199)
        UserNameAlreadyTakenException = 102,
        ChangePasswordNotSuccessfulException = 104,
        UserNotFoundException = 105,
        UserHasNoAssignedStaffException = 106,
        UserUserNameIsInvalidException = 107,
        UserEmailAddressIsInvalidException = 108,
        UserEmailAddressIsNotDefinedException = 109,
        CurrentUserCannotBeDeletedException = 110,
        PredefinedUserCannotBeDeletedException = 111,
        PredefinedUserCannotBeChangedToLdapException = 112,

        // Role Specific (120 - 129)
        RoleNotFoundException = 120,
        RoleNameAlreadyInUseException = 121,
        RoleIsNotChangeableException = 122,

        // ExtraTMWeb Related (130 - 139)
        AccessRightsOfRoleAssignmentNotValidException = 130,
        AccessRightsOfRoleAssignmentMayNotBeEmptyException = 131,
        NonUsableAccessResourceRightIsUsedInRoleAssignmentException = 132,
        AccessToStaffResourceGrantedTypeIsNotUsableException = 133,
        DefaultRoleForStaffMustBeRestrictableToOwnStaffException = 134,
        UsersExistingException = 135,
        MissingPasswordException = 136,

        // Time Booking Related (200 - 209)
        TimeBookingNotFound = 202,
        UseOfBookingTypeIsNotAllowed = 203,

        CouldNotGetTimeBookingsForCostUnit = 206,
        CouldNotGetTimeBookingsForStaff = 207,

        // Time Booking Editing (210 - 220)
        DeletedTimeBookingCannotBeEditedException = 210,
        
        // Staff Related (400 - 499)
        
        // Staff Access (400 - 409)
        StaffNumberAlreadyTakenException = 402,
        IdentificationTokenAlreadyTakenException = 403,
        StaffNumberAndIdentificationTokenAlreadyTakenException = 404,
        StaffLimitReachedException = 405,
        StaffNotFoundException = 406,
        StaffHasNoAssignedContractException = 409,
        StaffNeverHasAnyAssignedContractException = 410,
        StaffHasMissingMasterDataException = 411,
        NoStaffExistingException = 412,
        StaffCommencementOfWorkDateIsLaterThanLeavingDateException = 413,
        DeactivatedStaffCannotBeAssignedException = 414,
        NfcIdentificationTokenInvalidException = 415,
        StaffHasNoAssignedUserException = 416,
        StaffAlreadyAssignedToUserException = 417,

        // Message/Mail (500 - 509)
        NoSystemMailAddressSetException = 501,
        SystemMailAddressIsInvalidException = 502,
        NoRecipientMailAddressSetException = 503,
        RecipientMailAddressIsInvalidException = 504,
        NoSmtpServerAddressSetException = 505,
        SmtpConfigurationException = 506,
        AuthenticationFailedException = 507,

        // License (600 - 699)
        LicenseInformationMalformedException = 600,
        LicenseInformationInvalidException = 601,
        LicenseInformationTamperedWithException = 604,
        LicenseTypeIsInvalidException = 605,
        
        LicenseSerialNumberNotMatchingException = 606,
        NoValidMainLicenseException = 607,
        EvaluationCannotBeExecutedBecauseOfViolatedTermsOfLicenseException = 608,
        UserRoleLimitReachedException = 609,
        StaffRoleLimitReachedException = 610,
        LicenseIsUnknownException = 611,
        MainLicenseNotActivatedException = 612,

        // Distribution Module
        StaffGroupingDistributionModuleIsNotActivatedException = 650,
        PremiumDistributionModuleIsNotActivatedException = 651,
        WorkflowDistributionModuleIsNotActivatedException = 652,

        // StaffGroups (700 - 749)
        StaffGroupNotFoundException = 700,
        StaffGroupTypeNotFoundException = 701,
        StaffGroupTypeHierarchyNotFoundException = 702,
        StaffGroupStaffAssignmentNotFoundException = 703,
        StaffGroupTypeHierarchyNotValidException = 704,
        StaffGroupDistributionModuleNotValidException = 705,
        StaffGroupTypeIsAssignedToHierarchyException = 706,
        StaffGroupTypeCannotBeDeletedException = 707,
        StaffGroupStaffAreAssignedToStaffGroupException = 709,
        StaffGroupIsUsedInHierarchyException = 710,
        StaffGroupAbsencesStillExistentException = 711,
        CouldNotSetStaffGroupActivityException = 712,
        CouldNotGetHigherRankedStaffGroupAssignmentException = 713,
        CouldNotDeleteHigherRankedStaffGroupAssignmentException = 714,
        StaffGroupNumberIsAlreadyUsedException = 715,
        StaffGroupNumberIsInvalidException = 716,

        // WorkSchedule (800 - 849)
        WeeklyWorkScheduleNotFoundException = 800,
        DailyWorkScheduleNotFoundException = 801,
        DailyWorkScheduleTemplateNotFoundException = 802,
        OrderOfStartAndEndIsInvalidException = 803,
        DailyWorkScheduleBelongsToAnotherWeeklyWorkScheduleException = 804,
        ValidationTimeIsNotCoherentException = 805,
        ValidationTimePeriodStartAndEndDoNotFitInADayException = 806,
        WeeklyWorkScheduleNotEveryWorkScheduleIsAssignedException = 807,
        WeeklyWorkScheduleNotValidException = 808,
        WeeklyWorkScheduleNameIsInvalidException = 809,
        WeeklyWorkScheduleNotEveryWeekdayHasAssignedWorkScheduleException = 810,
        WeeklyWorkScheduleBookingTimeIsInvalidForValidityTimePeriodException = 811,
        DailyWorkScheduleNotValidException = 812,
        DailyWorkScheduleTemplateNotValidException = 813,
        DefinedBreaksAreInvalidException = 814,
        WeeklyWorkScheduleNumberIsInvalidException = 815,
        WorkingTimePeriodsAreInvalidException = 816,
        WorkingTimePeriodsViolationSettingsAreInvalidException = 817,
        
        WeeklyWorkScheduleIsNotDeletableException = 820,
        WeeklyWorkScheduleIsNotEditableException = 821,
        DailyWorkScheduleIsNotDeletableException = 822,
        DailyWorkScheduleIsNotEditableException = 823,

        // EmploymentContract (900 - 949) / ContractAssignment (960 - 969)
        ContractNotFoundException = 900,
        ContractIsAlreadyExisting = 901,
        ContractAssignmentIsAlreadyExisting = 902,
        NoContractAssignedToStaff = 903,
        NoWorkScheduleAssignedToContract = 904,
        ContractAssignmentNotFound = 906,
        PreferedWorkScheduleForContractCannotBeDetermined = 907,
        ContractNameNotValid = 908,
        ContractNumberNotValid = 909,
        ContractNotValid = 910,
        ContractEvaluationMonthTimeRangeDefinitionIsInvalid = 911,
        AnyContractOfStaffInTimeRangeIsInvalidException = 912,
        ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException = 913,
        ContractWorkingDayOfTimestampCannotBeDetermined = 914,
        ContractMustNotBeFollowedByOtherContractWithDifferentEvaluationMonthTimeRangeDefinitionException = 915,
        ContractAutoTimeAccountCorrectionSettingsAreInvalidException = 916,
        ContractIncludedOvertimeSettingsAreInvalidException = 917,
        ContractAutoBookingCorrectionSettingsInvalidException = 918,
        ContractCannotSetShiftScheduleIfAssignedToNonShiftWorkersException = 919,
        ContractPremiumRegulationSettingsInvalidException = 920,

        CouldNotGetContractException = 951,
        CouldNotCreateContractAssignmentException = 960,
        CouldNotDeleteContractAssignment = 961,
        CouldNotEditContractAssignment = 965,
        StartOfContractAssignmentIsTooEarlyException = 966,

        CannotAssignContractWithShiftScheduleToNonShiftWorkerStaffException = 967,

        // Table Configuration
        TableConfigurationNotValidException = 1000,
        TableConfigurationTableTypeIsNotSupportedException = 1002,

        // Working Day
        WorkingDayCannotBeDetermined = 1100,

        // Authorization
        UserIsNotAuthorized = 1200,
        UserRightAnnotationIsInvalid = 1201,
        UserIsNotAuthorizedToAdministrateOtherResourcesException = 1202,
        UserCannotUseFeatureException = 1203,

        // TimeBalance
        TimeBalanceListForSeveralStaffCouldNotBeGeneratedException = 1300,

        // ChangeHistory
        ChangeHistoryAnnotationIsInvalidException = 1400,
        ChangeEntryNotFoundException = 1401,
        ChangeEntryReasonIsTooLongException = 1402,

        //AbsenceCause
        AbsenceCauseNotFoundException = 1501,
        AbsenceCauseCouldNotBeEditedException = 1503,
        AbsenceCauseIsNotDeletableException = 1504,
        AbsenceCauseIsInvalidException = 1505,
        AbsenceCauseNameIsAlreadyUsedException = 1506,
        AbsenceCauseAbbreviationIsAlreadyUsedException = 1507,
        AbsenceNotFoundException = 1511,
        AbsenceCouldNotBeRemovedInTimeRangeException = 1516,
        AbsenceCouldNotBeReplacedInTimeRangeException = 1517,
        AbsenceCauseDefaultColorCouldNotBeRestoredException = 1518,
        AbsenceCauseTypeIsAlreadyUsedForDefaultGenerationException = 1519,

        AbsenceForTimeRangeIsAlreadyExistingException = 1552,
        
        AbsenceCauseUsedInCalculationTemplateOfWageType = 1553,

        // Holiday
        HolidayDefinitionNotExistingException = 1600,
        HolidayDefinitionInvalidException = 1601,
        HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException = 1604,
        HolidayRegionNotFoundException = 1605,
        HolidayRegionInvalidException = 1606,
        CannotModifyDefaultHolidayRegionException = 1607,
        HolidayRegionAssignmentToStaffNotFoundException = 1608,
        HolidayRegionAssignmentInvalidException = 1609,
        CannotDeleteAssignedHolidayRegionException = 1610,

        /// <summary>
        /// This block and those after it have no heading; their hundreds keep them apart from the
        /// neighbouring areas.
        /// </summary>
        CouldNotEditUserTableConfigEntry = 1700,
        CouldNotGetUserTableConfigEntry = 1701,
        UserTableConfigEntryKeyValueDoesNotBelongingTogether = 1702,
        UserTableConfigNotFoundException = 1703,

        CouldNotUpdateTimeBalanceEntryException = 1802,
        TimeBalanceCalculationDateIsInvalidException = 1805,
        CouldNotGetTimeBalanceForTimeRangeException = 1806,
        ClosingDateForTimeAccountIsTooLateException = 1809,
        OpeningDateForTimeAccountIsTooEarlyException = 1810,
        TimeAccountIsClosedForCalculationFromDateException = 1812,
        TimeAccountIsNotCalculatedAtClosingDateException = 1813,
        ClosingDateForTimeAccountIsBeforeFirstContractAssignmentException = 1814,

        ValueForConfigurationKeyIsInvalidException = 1900,
        ValueForConfigurationKeyIsMissingException = 1901,

        DateIntersectsWithClosedTimeAccountException = 2000,
        DataCannotBeEditedInClosedTimeAccountTimeRange = 2003,

        StaffGroupAbsenceNotFoundException = 2100,

        TimeRangeIsOutOfRangeException = 2200,
        MonthRangeIsTooWideException = 2201,
        DurationOfTimeRangeIsTooWideException = 2202,

        VariableTimeAccountCorrectionNotFoundException = 2300,
        TimeAccountCorrectionDayAndMonthMustBeSetForDayFilteringException = 2301,
        FixedTimeAccountCorrectionNotFoundException = 2302,
        FixedTimeAccountCorrectionIsAlreadyExistingOnDateException = 2303,

        UserDocumentNotFoundException = 2405,
        UserDocumentIsNotAllowedToBeAdministratedException = 2406,
        UserDocumentFileIsNotExistingException = 2407,

        LeaveEntitlementDefinitionNotFoundException = 2602,
        LeaveEntitlementDefinitionIsInvalidException = 2607,

        StaffLeaveEntitlementIsUnsetException = 2803,
        
        CouldNotEditGlobalEvaluationParametersSettingsException = 2901,
        CouldNotDeleteGlobalEvaluationParametersSettingsException = 2902,
        CouldNotCreateGlobalEvaluationParametersSettingsException = 2903,
        GlobalEvaluationParametersSettingsNotFoundException = 2904,
        GlobalEvaluationParametersSettingsAreAlreadyExistingException = 2905,
       
        LeaveDaysDeclarationIsInvalidException = 3004,

        ConfigurationAnalysisConfigurationErrorOfAnalysisOfConfigurationAnalysisAreNotHideableException = 3107,

        MaxUserConfigEntriesPerUserExceededException = 3200,

        ImportFileInvalidException = 3501,
        ImportIsPerformingException = 3502,
        ImportStartMonthIsInvalidException = 3503,

        CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException = 3600,

        TestDataGenerationIsCurrentlyExecutedException = 3900,

        WorkingTimeStatusBoardWorkingTimeStatusDashboardNotFoundException = 4006,
        WorkingTimeStatusBoardWorkingTimeStatusBoardNotFoundException = 4007,

        PremiumRegulationNotFoundException = 4300,
        PremiumDefinitionNotFoundException = 4301,
        PremiumTypeDoesNotMatchWithPremiumDefinitionException = 4302,
        PremiumInPremiumRegulationNotFoundException = 4303,
        OvertimePremiumIsInvalidException = 4304,
        PremiumOfPremiumDefinitionIsAlreadyUsedInRegulationException = 4305,
        PremiumDefinitionIsNotDeletableException = 4306,
        PeriodDependentPremiumIsInvalidException = 4307,
        WorkingDayTotalTimePremiumIsInvalidException = 4308,
        HolidayPremiumIsInvalidException = 4309,
        DeactivatedPremiumDefinitionCanNotBeAddedToPremiumRegulationException = 4310,

        SystemDiagnosisIsAlreadyRunningException = 4400,

        ErrorHistoryEntryNotFoundException = 4500,

        NoMacAdressException = 4600,
        
        NoActivationKeyFound = 4601,
        ActivationKeyInvalid = 4602,

        CustomStaffMasterDataValuesAreInvalidException = 4700,
        
        CustomStaffMasterDataDefinitionLimitIsExceededException = 4701,

        Plus6TroubleBookingNotFoundException = 4800,
        Plus7TroubleBookingNotFoundException = 4801,
        Plus7TroubleBookingIsInvalidException = 4802,

        Plus6SyncNoServiceIsConnectedException = 4900,
        Plus6SyncIsDeactivatedException = 4901,

        UsageTimestampOfLoadedAssemblyViolatesAgainstUsageLimitException = 5000,

        MandatoryOvertimeNotFoundException = 5100,
        GroupMandatoryOvertimeNotFoundException = 5150,

        AppUserLimitExceededException = 5200,

        TimeBookingConfigurationIsInvalidException = 5300,

        // Payroll - DALUG 5400 -

        DalugWageTypeNotFoundException = 5400,
        PayrollSystemIsNotConfiguredException = 5401,
        DalugWageTypeInvalidException = 5402,
        ExportDefinitionInvalidException = 5403,
        ExportDefinitionNotFoundException = 5404,
        WageTypeCalculationTemplateNotValidException = 5405,
        MonthlyCapturingDefinitionContainsNotValidWageTypesException = 5406,
        MonthlyCapturingDefinitionNotFoundException = 5407,

        PayrollSystemExportIsRunningException = 5408,
        PayrollSystemExportStartParametersNotValidException = 5409,

        DalugConfigurationInvalidException = 5410,
        DeviantStaffNumberInvalidException = 5411,
        CouldNotUpdateDeviantStaffNumberException = 5412,

        LodasWageTypeNotFoundException = 5413,
        LexwareWageTypeNotFoundException = 5414,
        LodasConfigurationInvalidException = 5415,
        LodasWageTypeInvalidException = 5416,
        LexwareWageTypeInvalidException = 5417,
        UsedInCalculationTemplateOfWageTypeException = 5418,

        // Payroll - Plus7 5500 -
        Plus7PremiumLimitExceededException = 5500,

        // StaffDataExport 5600 -
        StaffDataExport_InvalidParametersException = 5600,
        StaffDataExport_NoMailConfigurationExisting = 5601,
        StaffDataExport_InvalidConfigurationForStaffInfoDocument = 5602,

        // Workflow 5700 -
        WorkflowUserLimitExceededException = 5700,
        SupplementTimeBookingsWorkflowNotFoundException = 5701,
        SupplementTimeBookingsWorkflowInvalidException = 5702,
        DeleteTimeBookingsWorkflowNotFoundException = 5703,
        DeleteTimeBookingsWorkflowInvalidException = 5704,
        WorkflowNotFoundException = 5705,
        WorkflowStateChangeViolatesAgainstLifecycleException = 5706,
        MissingExplanationForWorkflowStateChangeException = 5707,
        LeaveAbsenceWorkflowInvalidException = 5708,
        LeaveAbsenceWorkflowNotFoundException = 5709,
        OvertimeCompensationAbsenceWorkflowInvalidException = 5710,
        OvertimeCompensationAbsenceWorkflowNotFoundException = 5711,
        GlobalWorkflowSettingsInvalidBecauseOfMissingDistributionModuleException = 5712,
        CustomWorkflowTypeNotFoundException = 5713,
        CustomWorkflowTypeCanNotBeEditedException = 5714,
        CustomWorkflowSettingsNotValidException = 5715,

        // Shift 5800 -
        ShiftUserLimitExceededException = 5800,
        ShiftScheduleNotFoundException = 5801,
        DailyShiftScheduleNotFoundException = 5802,
        DailyShiftScheduleNotValidException = 5803,
        ShiftSequenceDefinitionNotFoundException = 5804,
        ShiftSequenceDefinitionNotValidException = 5805,
        ShiftSequenceDefinitionNotEditableException = 5806,
        ShiftGroupNotFoundException = 5807,
        ShiftScheduleDoesNotContainShiftGroupException = 5808,
        ShiftGroupNumberAlreadyUsedException = 5809,
        ShiftGroupAssignmentNotFoundException = 5810,
        ShiftGroupAssignmentAlreadyExistingException = 5811,
        NoAssignedShiftGroupForShiftScheduleException = 5812,
        InvalidAssignedShiftGroupForShiftScheduleException = 5813,
        ShiftScheduleNumberAlreadyUsedException = 5814,
        StaffMustBeShiftWorkerIfAssignedToContractWithShiftScheduleException = 5815,
        StaffIsNoShiftWorkerException = 5816,

        // LDAP
        LdapQueryIntervalNotValidException = 5900,
        LdapUserNotExistingException = 5901,
        LdapUserAlreadyAssignedException = 5902,
        LdapUserSearchStringToShortException = 5903,
        LdapOrganizationalUnitNotValidException = 5903
    }
}
