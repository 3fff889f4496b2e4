/*
 * Lists the error kinds that the exception classes hand to their base constructor, and gives each
 * kind an integer and, in the upper part, a serialized string. A member without an initializer
 * gets the previous member's value plus one, so in the upper part line order decides the codes:
 * the implicit runs are 0–27, 40–47, 100–101, 200–232 and 3000–3017. Each run starts at an
 * explicit number, and every member outside these runs carries its own number. With DataContract
 * on the enum, DataContractSerializer writes the EnumMember Value string instead of the member
 * name, and many Value strings differ from their names.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException {
	/// <summary>
	/// DescriptionAttribute only attaches a descriptive text to the type; it changes neither
	/// numbering nor serialization.
	/// </summary>
	[Description( "Exception type" )]
	[DataContract]
	public enum ExceptionType {
		#region DataAccess specific

		#region session management

		/// <summary>
		/// The Value strings here drop the Exception suffix of the member names, so renaming a
		/// member leaves its serialized text unchanged, while editing Value changes it.
		/// </summary>
		[EnumMember( Value = "AuthenticationFailed" )]
		AuthenticationFailedException = 0,

		[EnumMember( Value = "SessionContainsNoValidUserInformation" )]
		SessionContainsNoValidUserInformationException,

		/// <summary>
		/// LoginFailedException is 2, one past SessionContainsNoValidUserInformationException at 1.
		/// </summary>
		[EnumMember( Value = "LoginFailed" )]
		LoginFailedException,

		[EnumMember( Value = "UserAlreadyLoggedIn" )]
		UserAlreadyLoggedInException,

		#endregion session management

		/// <summary>
		/// UserDeactivatedException sits outside the session region but still takes 4, one past
		/// UserAlreadyLoggedInException at 3, because regions never affect numbering.
		/// </summary>
		[EnumMember( Value = "UserDeactivated" )]
		UserDeactivatedException,

		#region common

		/// <summary>
		/// The common errors count on from 5 at NameIsAlreadyUsedException to 9 at
		/// ShortNameIsAlreadyUsedException.
		/// </summary>
		[EnumMember( Value = "NameIsAlreadyUsed" )]
		NameIsAlreadyUsedException,

		[EnumMember( Value = "NumberIsAlreadyUsed" )]
		NumberIsAlreadyUsedException,

		[EnumMember( Value = "ObjectIsAssignedToStaff" )]
		ObjectIsAssignedToStaffException,

		[EnumMember( Value = "ParametersAreInvalid" )]
		ParametersAreInvalidException,

		[EnumMember( Value = "ShortNameIsAlreadyUsed" )]
		ShortNameIsAlreadyUsedException,

		#endregion common

		#region workplace

		/// <summary>
		/// Workplace errors are 10 to 12, and their Value strings equal the member names exactly.
		/// </summary>
		[EnumMember( Value = "WorkplaceIsAlreadyExisting" )]
		WorkplaceIsAlreadyExisting,

		[EnumMember( Value = "WorkplaceNameNotValid" )]
		WorkplaceNameNotValid,

		[EnumMember( Value = "WorkplaceNotFoundException" )]
		WorkplaceNotFoundException,

		#endregion workplace

		#region contract

		/// <summary>
		/// Contract errors count from 13 here to 27 at CouldNotGetContractException. Inserting a
		/// member anywhere above this line shifts every following code in the run by one, so an
		/// integer written before the change would map to a different member afterwards.
		/// </summary>
		[EnumMember( Value = "AnyContractOfStaffInTimeRangeIsInvalid" )]
		AnyContractOfStaffInTimeRangeIsInvalidException,

		[EnumMember( Value = "ContractAutoTimeAccountCorrectionSettingsAreInvalid" )]
		ContractAutoTimeAccountCorrectionSettingsAreInvalidException,

		[EnumMember( Value = "ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRange" )]
		ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException,

		[EnumMember( Value = "ContractEvaluationMonthTimeRangeDefinitionIsInvalid" )]
		ContractEvaluationMonthTimeRangeDefinitionIsInvalid,

		[EnumMember( Value = "ContractIncludedOvertimeSettingsAreInvalid" )]
		ContractIncludedOvertimeSettingsAreInvalidException,

		[EnumMember( Value = "ContractIsAlreadyExisting" )]
		ContractIsAlreadyExisting,

		[EnumMember( Value = "ContractNameNotValid" )]
		ContractNameNotValid,

		/// <summary>
		/// ContractNotFoundException is 20, and its Value is the only one in the contract region
		/// that keeps the Exception suffix.
		/// </summary>
		[EnumMember( Value = "ContractNotFoundException" )]
		ContractNotFoundException,

		[EnumMember( Value = "ContractNotValid" )]
		ContractNotValid,

		[EnumMember( Value = "ContractNumberNotValid" )]
		ContractNumberNotValid,

		[EnumMember( Value = "PreferedWorkScheduleForContractCannotBeDetermined" )]
		PreferedWorkScheduleForContractCannotBeDetermined,

		/// <summary>
		/// The premium regulation member is 24 and the auto booking correction member below it is
		/// 25; both classes take their message from the caller.
		/// </summary>
		[EnumMember( Value = "ContractPremiumRegulationSettingsInvalid" )]
		ContractPremiumRegulationSettingsInvalidException,

		[EnumMember( Value = "ContractAutoBookingCorrectionSettingsInvalid" )]
		ContractAutoBookingCorrectionSettingsInvalidException,

		[EnumMember( Value = "ContractWorkingDayOfTimestampCannotBeDetermined" )]
		ContractWorkingDayOfTimestampCannotBeDetermined,

		/// <summary>
		/// CouldNotGetContractException is 27. Because the next explicit value is 40, twelve more
		/// members can be added to this run; a thirteenth would push this member to 40, and C#
		/// accepts such a duplicate value without any error.
		/// </summary>
		[EnumMember( Value = "CouldNotGetContract" )]
		CouldNotGetContractException,

		#endregion contract

		#region contract assignment

		/// <summary>
		/// The explicit 40 leaves 28 to 39 without a member and makes the codes below independent
		/// of how many lines come before them.
		/// </summary>
		[EnumMember( Value = "ContractAssignmentIsAlreadyExisting" )]
		ContractAssignmentIsAlreadyExisting = 40,

		[EnumMember( Value = "ContractAssignmentNotFound" )]
		ContractAssignmentNotFound,

		#endregion contract assignment

		#region global evaluation parameters settings

		/// <summary>
		/// The six global evaluation settings errors follow in line order: create 42, delete 43,
		/// edit 44, get 45, already existing 46, not found 47. Each of their Value strings keeps
		/// the Exception suffix.
		/// </summary>
		[EnumMember( Value = "CouldNotCreateGlobalEvaluationParametersSettingsException" )]
		CouldNotCreateGlobalEvaluationParametersSettingsException,

		[EnumMember( Value = "CouldNotDeleteGlobalEvaluationParametersSettingsException" )]
		CouldNotDeleteGlobalEvaluationParametersSettingsException,

		[EnumMember( Value = "CouldNotEditGlobalEvaluationParametersSettingsException" )]
		CouldNotEditGlobalEvaluationParametersSettingsException,

		[EnumMember( Value = "CouldNotGetGlobalEvaluationParametersSettingsException" )]
		CouldNotGetGlobalEvaluationParametersSettingsException,

		[EnumMember( Value = "GlobalEvaluationParametersSettingsAreAlreadyExistingException" )]
		GlobalEvaluationParametersSettingsAreAlreadyExistingException,

		[EnumMember( Value = "GlobalEvaluationParametersSettingsNotFoundException" )]
		GlobalEvaluationParametersSettingsNotFoundException,

		#endregion global evaluation parameters settings

		#endregion DataAccess specific

		#region customer favorites

		/// <summary>
		/// Customer favorites are 100 and 101. A third member appended here without its own number
		/// would get 102 and share that code with UserNameAlreadyTakenException further down.
		/// </summary>
		[EnumMember( Value = "CustomerIsAlreadyFavored" )]
		CustomerIsAlreadyFavoredException = 100,

		[EnumMember( Value = "CustomerIsNoFavorite" )]
		CustomerIsNoFavoriteException,

		#endregion customer favorites

		#region staff absence

		/// <summary>
		/// The explicit 200 starts the longest implicit run, covering staff absence, leave, group
		/// absence, mandatory overtime, import, employee selection, LDAP and license errors up to
		/// 232.
		/// </summary>
		[EnumMember( Value = "StaffAbsenceAnomalyLogIsInvalidException" )]
		StaffAbsenceAnomalyLogIsInvalidException = 200,

		[EnumMember( Value = "StaffAbsenceAnomalyLogNotFoundException" )]
		StaffAbsenceAnomalyLogNotFoundException,

		#endregion staff absence

		#region leave

		#region leave entitlement definition

		/// <summary>
		/// The nested leave entitlement region is numbered like any other: these two members are
		/// 202 and 203.
		/// </summary>
		[EnumMember( Value = "LeaveEntitlementDefinitionIsInvalidException" )]
		LeaveEntitlementDefinitionIsInvalidException,

		[EnumMember( Value = "LeaveEntitlementDefinitionNotFoundException" )]
		LeaveEntitlementDefinitionNotFoundException,

		#endregion leave entitlement definition

		/// <summary>
		/// LeaveDaysDeclarationIsInvalidException is 204 and StaffLeaveEntitlementIsUnsetException
		/// is 205.
		/// </summary>
		[EnumMember( Value = "LeaveDaysDeclarationIsInvalidException" )]
		LeaveDaysDeclarationIsInvalidException,

		[EnumMember( Value = "StaffLeaveEntitlementIsUnsetException" )]
		StaffLeaveEntitlementIsUnsetException,

		#endregion leave

		#region group absence

		/// <summary>
		/// StaffGroupAbsenceNotFoundException is 206, serialized without its suffix.
		/// </summary>
		[EnumMember( Value = "StaffGroupAbsenceNotFound" )]
		StaffGroupAbsenceNotFoundException,

		#endregion group absence

		#region group mandatory overtime

		/// <summary>
		/// Group mandatory overtime is 207 and mandatory overtime is 208.
		/// </summary>
		[EnumMember( Value = "GroupMandatoryOvertimeNotFoundException" )]
		GroupMandatoryOvertimeNotFoundException,

		[EnumMember( Value = "MandatoryOvertimeNotFoundException" )]
		MandatoryOvertimeNotFoundException,

		#endregion group mandatory overtime

		#region import

		/// <summary>
		/// Import errors are 209, 210 and 211.
		/// </summary>
		[EnumMember( Value = "ImportFileInvalidException" )]
		ImportFileInvalidException,

		[EnumMember( Value = "ImportIsPerformingException" )]
		ImportIsPerformingException,

		[EnumMember( Value = "ImportStartMonthIsInvalid" )]
		ImportStartMonthIsInvalidException,

		#endregion import

		#region employee selection

		/// <summary>
		/// Employee selection errors are 212 and 213.
		/// </summary>
		[EnumMember( Value = "EmployeeIsAlreadyInEmployeeSelection" )]
		EmployeeIsAlreadyInEmployeeSelectionException,

		[EnumMember( Value = "EmployeeIsNotInEmployeeSelection" )]
		EmployeeIsNotInEmployeeSelectionException,

		#endregion employee selection

		#region LDAP

		/// <summary>
		/// LDAP errors run 214 to 218. Three of their Value strings keep the Exception suffix and
		/// two drop it, so the serialized text has to be read from each attribute.
		/// </summary>
		[EnumMember( Value = "LdapOrganizationalUnitNotValidException" )]
		LdapOrganizationalUnitNotValidException,

		[EnumMember( Value = "LdapQueryIntervalNotValid" )]
		LdapQueryIntervalNotValidException,

		[EnumMember( Value = "LdapUserAlreadyAssignedException" )]
		LdapUserAlreadyAssignedException,

		[EnumMember( Value = "LdapUserNotExistingException" )]
		LdapUserNotExistingException,

		[EnumMember( Value = "LdapUserSearchStringToShort" )]
		LdapUserSearchStringToShortException,

		#endregion LDAP

		/// <summary>
		/// The members from here to WorkflowDistributionModuleIsNotActivatedException take 219 to
		/// 231 from this count; they do not use the 600–699 license block below, which holds only
		/// LicenseInformationInvalidException at 601.
		/// </summary>
		[EnumMember( Value = "LicenseInformationMalformed" )]
		LicenseInformationMalformedException,

		[EnumMember( Value = "LicenseInformationTamperedWith" )]
		LicenseInformationTamperedWithException,

		[EnumMember( Value = "LicenseIsUnknown" )]
		LicenseIsUnknownException,

		[EnumMember( Value = "LicenseSerialNumberNotMatching" )]
		LicenseSerialNumberNotMatchingException,

		[EnumMember( Value = "LicenseTypeIsInvalid" )]
		LicenseTypeIsInvalidException,

		[EnumMember( Value = "NoValidMainLicense" )]
		NoValidMainLicenseException,

		[EnumMember( Value = "MainLicenseNotActivated" )]
		MainLicenseNotActivatedException,

		[EnumMember( Value = "PremiumDistributionModuleIsNotActivated" )]
		PremiumDistributionModuleIsNotActivatedException,

		[EnumMember( Value = "StaffGroupingDistributionModuleIsNotActivated" )]
		StaffGroupingDistributionModuleIsNotActivatedException,

		/// <summary>
		/// This member is 228, and its Value differs from the member name in more than the suffix,
		/// so searching serialized output for the member name will not find it.
		/// </summary>
		[EnumMember( Value = "EvaluationTerminatedBecauseOfViolatedTermsOfLicense" )]
		EvaluationCannotBeExecutedBecauseOfViolatedTermsOfLicenseException,

		[EnumMember( Value = "StaffRoleLimitReached" )]
		StaffRoleLimitReachedException,

		[EnumMember( Value = "UserRoleLimitReached" )]
		UserRoleLimitReachedException,

		[EnumMember( Value = "WorkflowDistributionModuleIsNotActivated" )]
		WorkflowDistributionModuleIsNotActivatedException,

		/// <summary>
		/// CannotModifyDefaultHolidayRegionException closes the run at 232. It lies outside the
		/// holiday region further down, whose members count on from the mail run instead.
		/// </summary>
		[EnumMember( Value = "CannotModifyDefaultHolidayRegion" )]
		CannotModifyDefaultHolidayRegionException,

		#region mail

		/// <summary>
		/// The explicit 3000 starts the last implicit run, which continues through the mail,
		/// holiday and general regions to 3017. Its Value keeps it apart from the
		/// "AuthenticationFailed" string used at 0.
		/// </summary>
		[EnumMember( Value = "MAI_AuthenticationFailed" )]
		MAI_AuthenticationFailedException = 3000,

		[EnumMember( Value = "NoRecipientMailAddressSet" )]
		NoRecipientMailAddressSetException,

		[EnumMember( Value = "NoSmtpServerAddressSet" )]
		NoSmtpServerAddressSetException,

		[EnumMember( Value = "NoSystemMailAddressSet" )]
		NoSystemMailAddressSetException,

		[EnumMember( Value = "RecipientMailAddressIsInvalid" )]
		RecipientMailAddressIsInvalidException,

		/// <summary>
		/// SmtpConfigurationException is 3005, and its Value equals the member name.
		/// </summary>
		[EnumMember( Value = "SmtpConfigurationException" )]
		SmtpConfigurationException,

		[EnumMember( Value = "SystemMailAddressIsInvalid" )]
		SystemMailAddressIsInvalidException,

		#endregion mail

		#region holiday

		/// <summary>
		/// The holiday errors have no explicit number, so they continue the mail count: 3007 here
		/// through 3014 at HolidayRegionNotFoundException.
		/// </summary>
		[EnumMember( Value = "CannotDeleteAssignedHolidayRegion" )]
		CannotDeleteAssignedHolidayRegionException,

		[EnumMember( Value = "HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRange" )]
		HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException,

		[EnumMember( Value = "HolidayDefinitionInvalid" )]
		HolidayDefinitionInvalidException,

		[EnumMember( Value = "HolidayDefinitionNotExisting" )]
		HolidayDefinitionNotExistingException,

		[EnumMember( Value = "HolidayRegionAssignmentInvalid" )]
		HolidayRegionAssignmentInvalidException,

		[EnumMember( Value = "HolidayRegionAssignmentToStaffNotFound" )]
		HolidayRegionAssignmentToStaffNotFoundException,

		[EnumMember( Value = "HolidayRegionInvalid" )]
		HolidayRegionInvalidException,

		[EnumMember( Value = "HolidayRegionNotFound" )]
		HolidayRegionNotFoundException,

		#endregion

		#region general

		/// <summary>
		/// The general errors are 3015, 3016 and 3017.
		/// </summary>
		[EnumMember( Value = "EvaluationTimestampIsNotSupported" )]
		EvaluationTimestampIsNotSupportedException,

		[EnumMember( Value = "TimeBookingTimestampIsNotSupportedException" )]
		TimeBookingTimestampIsNotSupportedException,

		/// <summary>
		/// At 3017 the implicit numbering ends. The next code above it is 3107, so up to 89 members
		/// can be appended here without their values colliding.
		/// </summary>
		[EnumMember( Value = "CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException" )]
		CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException,

		#endregion general

		#region error codes by area

		// From here on each member's integer is its error code, and the gaps between numbers group
		// related errors by area. Every member here has an explicit number, so reordering these lines
		// does not change any code.

		/// <summary>
		/// Unknown is -1. It is not the value of default(ExceptionType): 0 is
		/// AuthenticationFailedException above, so a field that was never set reads as that.
		/// </summary>
		Unknown = -1,

		// UserRelated (100 - 199)
		UserNameAlreadyTakenException = 102,
		/// <summary>
		/// User codes are 102 and 104 to 112; no member has 103.
		/// </summary>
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
		/// <summary>
		/// Role codes 120 to 122 have no gaps.
		/// </summary>
		RoleNameAlreadyInUseException = 121,
		RoleIsNotChangeableException = 122,

		// ExtraTMWeb Related (130 - 139)
		AccessRightsOfRoleAssignmentNotValidException = 130,
		/// <summary>
		/// Access rights and user existence codes fill 130 to 136.
		/// </summary>
		AccessRightsOfRoleAssignmentMayNotBeEmptyException = 131,
		NonUsableAccessResourceRightIsUsedInRoleAssignmentException = 132,
		AccessToStaffResourceGrantedTypeIsNotUsableException = 133,
		DefaultRoleForStaffMustBeRestrictableToOwnStaffException = 134,
		UsersExistingException = 135,
		MissingPasswordException = 136,

		// Time Booking Related (300 - 309)
		TimeBookingNotFound = 302,
		/// <summary>
		/// Time booking codes are 302, 303, 306 and 307; no member has 304 or 305.
		/// </summary>
		UseOfBookingTypeIsNotAllowed = 303,

		CouldNotGetTimeBookingsForCostUnit = 306,
		CouldNotGetTimeBookingsForStaff = 307,

		// Time Booking Editing (310 - 320)
		DeletedTimeBookingCannotBeEditedException = 310,

		// Staff Related (400 - 499)

		// Staff Access (400 - 409)
		StaffNumberAlreadyTakenException = 402,
		/// <summary>
		/// Staff access codes are 402 to 406 and 409 to 417; no member has 407 or 408.
		/// </summary>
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

		// License (600 - 699)
		LicenseInformationInvalidException = 601,

		// StaffGroups (700 - 749)
		StaffGroupNotFoundException = 700,
		/// <summary>
		/// Staff group codes run from 700 to 716, and only 708 has no member.
		/// </summary>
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
		/// <summary>
		/// Work schedule codes run 800 to 817 without gaps, and the not deletable and not editable
		/// cases take 820 to 823.
		/// </summary>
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
		NoContractAssignedToStaff = 903,
		/// <summary>
		/// Contract codes here are 903, 904, 915 and 919, and contract assignment codes are 960,
		/// 961 and 965 to 967.
		/// </summary>
		NoWorkScheduleAssignedToContract = 904,
		ContractMustNotBeFollowedByOtherContractWithDifferentEvaluationMonthTimeRangeDefinitionException = 915,
		ContractCannotSetShiftScheduleIfAssignedToNonShiftWorkersException = 919,

		CouldNotCreateContractAssignmentException = 960,
		CouldNotDeleteContractAssignment = 961,
		CouldNotEditContractAssignment = 965,
		StartOfContractAssignmentIsTooEarlyException = 966,

		CannotAssignContractWithShiftScheduleToNonShiftWorkerStaffException = 967,

		// Table Configuration
		TableConfigurationNotValidException = 1000,
		/// <summary>
		/// Table configuration uses 1000 and 1002.
		/// </summary>
		TableConfigurationTableTypeIsNotSupportedException = 1002,

		// Working Day
		WorkingDayCannotBeDetermined = 1100,

		// Authorization
		UserIsNotAuthorized = 1200,
		/// <summary>
		/// Authorization codes run 1200 to 1203.
		/// </summary>
		UserRightAnnotationIsInvalid = 1201,
		UserIsNotAuthorizedToAdministrateOtherResourcesException = 1202,
		UserCannotUseFeatureException = 1203,

		// TimeBalance
		TimeBalanceListForSeveralStaffCouldNotBeGeneratedException = 1300,

		// ChangeHistory
		ChangeHistoryAnnotationIsInvalidException = 1400,
		/// <summary>
		/// Change history codes run 1400 to 1402.
		/// </summary>
		ChangeEntryNotFoundException = 1401,
		ChangeEntryReasonIsTooLongException = 1402,

		//AbsenceCause
		AbsenceCauseNotFoundException = 1501,
		/// <summary>
		/// Absence codes are 1501, 1503 to 1507, 1511 and 1516 to 1519, then 1552 and 1553.
		/// </summary>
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

		/// <summary>
		/// User table configuration codes run 1700 to 1703.
		/// </summary>
		CouldNotEditUserTableConfigEntry = 1700,
		CouldNotGetUserTableConfigEntry = 1701,
		UserTableConfigEntryKeyValueDoesNotBelongingTogether = 1702,
		UserTableConfigNotFoundException = 1703,

		/// <summary>
		/// Time balance and time account codes use 1802, 1805, 1806, 1809, 1810 and 1812 to 1814.
		/// </summary>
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

		/// <summary>
		/// Time range limit codes use 2200 to 2202.
		/// </summary>
		TimeRangeIsOutOfRangeException = 2200,
		MonthRangeIsTooWideException = 2201,
		DurationOfTimeRangeIsTooWideException = 2202,

		/// <summary>
		/// Time account correction codes run 2300 to 2303.
		/// </summary>
		VariableTimeAccountCorrectionNotFoundException = 2300,
		TimeAccountCorrectionDayAndMonthMustBeSetForDayFilteringException = 2301,
		FixedTimeAccountCorrectionNotFoundException = 2302,
		FixedTimeAccountCorrectionIsAlreadyExistingOnDateException = 2303,

		/// <summary>
		/// User document codes are 2405 to 2407.
		/// </summary>
		UserDocumentNotFoundException = 2405,
		UserDocumentIsNotAllowedToBeAdministratedException = 2406,
		UserDocumentFileIsNotExistingException = 2407,

		ConfigurationAnalysisConfigurationErrorOfAnalysisOfConfigurationAnalysisAreNotHideableException = 3107,

		MaxUserConfigEntriesPerUserExceededException = 3200,

		TestDataGenerationIsCurrentlyExecutedException = 3900,

		WorkingTimeStatusBoardWorkingTimeStatusDashboardNotFoundException = 4006,
		WorkingTimeStatusBoardWorkingTimeStatusBoardNotFoundException = 4007,

		/// <summary>
		/// Premium codes fill 4300 to 4310 without gaps.
		/// </summary>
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

		/// <summary>
		/// Activation key codes 4601 and 4602 follow NoMacAdressException at 4600.
		/// </summary>
		NoActivationKeyFound = 4601,
		ActivationKeyInvalid = 4602,

		CustomStaffMasterDataValuesAreInvalidException = 4700,

		CustomStaffMasterDataDefinitionLimitIsExceededException = 4701,

		/// <summary>
		/// Trouble booking codes are 4800 to 4802.
		/// </summary>
		Plus6TroubleBookingNotFoundException = 4800,
		Plus7TroubleBookingNotFoundException = 4801,
		Plus7TroubleBookingIsInvalidException = 4802,

		Plus6SyncNoServiceIsConnectedException = 4900,
		Plus6SyncIsDeactivatedException = 4901,

		UsageTimestampOfLoadedAssemblyViolatesAgainstUsageLimitException = 5000,

		AppUserLimitExceededException = 5200,

		TimeBookingConfigurationIsInvalidException = 5300,

		// Payroll - DALUG 5400 -

		DalugWageTypeNotFoundException = 5400,
		/// <summary>
		/// Payroll codes form one unbroken sequence from 5400 to 5418; the blank lines between the
		/// groups do not affect the numbers.
		/// </summary>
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
		/// <summary>
		/// Staff data export codes are 5600 to 5602.
		/// </summary>
		StaffDataExport_NoMailConfigurationExisting = 5601,
		StaffDataExport_InvalidConfigurationForStaffInfoDocument = 5602,

		// Workflow 5700 -
		WorkflowUserLimitExceededException = 5700,
		/// <summary>
		/// Workflow codes run 5700 to 5715 without gaps.
		/// </summary>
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
		/// <summary>
		/// Shift codes run 5800 to 5816.
		/// </summary>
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
		/// <summary>
		/// At 5816 this member has the highest value in the enum.
		/// </summary>
		StaffIsNoShiftWorkerException = 5816

		#endregion error codes by area
	}
}
