using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException {
	/// <summary>
	/// Members are serialized by their EnumMember value, not by name. Their numbers come from
	/// position, so inserting a member shifts every later implicit value up to the next explicit
	/// one.
	/// </summary>
	[Description( "Exception type" )]
	[DataContract]
	public enum ExceptionType {
		#region DataAccess specific

		#region session management

		/// <summary>
		/// The session block starts at 0. The members that follow count up implicitly to
		/// CouldNotGetContractException = 27.
		/// </summary>
		[EnumMember( Value = "AuthenticationFailed" )]
		AuthenticationFailedException = 0,

		[EnumMember( Value = "SessionContainsNoValidUserInformation" )]
		SessionContainsNoValidUserInformationException,

		[EnumMember( Value = "LoginFailed" )]
		LoginFailedException,

		[EnumMember( Value = "UserAlreadyLoggedIn" )]
		UserAlreadyLoggedInException,

		#endregion session management

		[EnumMember( Value = "UserDeactivated" )]
		UserDeactivatedException,

		#region common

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

		[EnumMember( Value = "WorkplaceIsAlreadyExisting" )]
		WorkplaceIsAlreadyExisting,

		[EnumMember( Value = "WorkplaceNameNotValid" )]
		WorkplaceNameNotValid,

		[EnumMember( Value = "WorkplaceNotFoundException" )]
		WorkplaceNotFoundException,

		#endregion workplace

		#region contract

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

		[EnumMember( Value = "ContractNotFoundException" )]
		ContractNotFoundException,

		[EnumMember( Value = "ContractNotValid" )]
		ContractNotValid,

		[EnumMember( Value = "ContractNumberNotValid" )]
		ContractNumberNotValid,

		[EnumMember( Value = "PreferedWorkScheduleForContractCannotBeDetermined" )]
		PreferedWorkScheduleForContractCannotBeDetermined,

		[EnumMember( Value = "ContractPremiumRegulationSettingsInvalid" )]
		ContractPremiumRegulationSettingsInvalidException,

		[EnumMember( Value = "ContractAutoBookingCorrectionSettingsInvalid" )]
		ContractAutoBookingCorrectionSettingsInvalidException,

		[EnumMember( Value = "ContractWorkingDayOfTimestampCannotBeDetermined" )]
		ContractWorkingDayOfTimestampCannotBeDetermined,

		[EnumMember( Value = "CouldNotGetContract" )]
		CouldNotGetContractException,

		#endregion contract

		#region contract assignment

		/// <summary>
		/// This explicit 40 leaves 28 to 39 free, so the contract block can grow without moving the
		/// assignment values. The global evaluation settings members follow as 42 to 47.
		/// </summary>
		[EnumMember( Value = "ContractAssignmentIsAlreadyExisting" )]
		ContractAssignmentIsAlreadyExisting = 40,

		[EnumMember( Value = "ContractAssignmentNotFound" )]
		ContractAssignmentNotFound,

		#endregion contract assignment

		#region global evaluation parameters settings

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
		/// This explicit 100 starts a new numeric block, independent of the blocks above.
		/// </summary>
		[EnumMember( Value = "CustomerIsAlreadyFavored" )]
		CustomerIsAlreadyFavoredException = 100,

		[EnumMember( Value = "CustomerIsNoFavorite" )]
		CustomerIsNoFavoriteException,

		#endregion customer favorites

		#region staff absence

		/// <summary>
		/// This explicit 200 starts the block that runs implicitly through leave, import, LDAP and
		/// licence members. For example, LeaveEntitlementDefinitionIsInvalidException = 202 and
		/// ImportFileInvalidException = 209.
		/// </summary>
		[EnumMember( Value = "StaffAbsenceAnomalyLogIsInvalidException" )]
		StaffAbsenceAnomalyLogIsInvalidException = 200,

		[EnumMember( Value = "StaffAbsenceAnomalyLogNotFoundException" )]
		StaffAbsenceAnomalyLogNotFoundException,

		#endregion staff absence

		#region leave

		#region leave entitlement definition

		[EnumMember( Value = "LeaveEntitlementDefinitionIsInvalidException" )]
		LeaveEntitlementDefinitionIsInvalidException,

		[EnumMember( Value = "LeaveEntitlementDefinitionNotFoundException" )]
		LeaveEntitlementDefinitionNotFoundException,

		#endregion leave entitlement definition

		[EnumMember( Value = "LeaveDaysDeclarationIsInvalidException" )]
		LeaveDaysDeclarationIsInvalidException,

		[EnumMember( Value = "StaffLeaveEntitlementIsUnsetException" )]
		StaffLeaveEntitlementIsUnsetException,

		#endregion leave

		#region group absence

		[EnumMember( Value = "StaffGroupAbsenceNotFound" )]
		StaffGroupAbsenceNotFoundException,

		#endregion group absence

		#region group mandatory overtime

		[EnumMember( Value = "GroupMandatoryOvertimeNotFoundException" )]
		GroupMandatoryOvertimeNotFoundException,

		[EnumMember( Value = "MandatoryOvertimeNotFoundException" )]
		MandatoryOvertimeNotFoundException,

		#endregion group mandatory overtime

		#region import

		[EnumMember( Value = "ImportFileInvalidException" )]
		ImportFileInvalidException,

		[EnumMember( Value = "ImportIsPerformingException" )]
		ImportIsPerformingException,

		[EnumMember( Value = "ImportStartMonthIsInvalid" )]
		ImportStartMonthIsInvalidException,

		#endregion import

		#region employee selection

		[EnumMember( Value = "EmployeeIsAlreadyInEmployeeSelection" )]
		EmployeeIsAlreadyInEmployeeSelectionException,

		[EnumMember( Value = "EmployeeIsNotInEmployeeSelection" )]
		EmployeeIsNotInEmployeeSelectionException,

		#endregion employee selection

		#region LDAP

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

		[EnumMember( Value = "EvaluationTerminatedBecauseOfViolatedTermsOfLicense" )]
		EvaluationCannotBeExecutedBecauseOfViolatedTermsOfLicenseException,

		[EnumMember( Value = "StaffRoleLimitReached" )]
		StaffRoleLimitReachedException,

		[EnumMember( Value = "UserRoleLimitReached" )]
		UserRoleLimitReachedException,

		[EnumMember( Value = "WorkflowDistributionModuleIsNotActivated" )]
		WorkflowDistributionModuleIsNotActivatedException,

		[EnumMember( Value = "CannotModifyDefaultHolidayRegion" )]
		CannotModifyDefaultHolidayRegionException,

		#region mail

		/// <summary>
		/// This explicit 3000 starts the mail block. The holiday and general members continue from
		/// here, so HolidayRegionNotFoundException = 3014.
		/// </summary>
		[EnumMember( Value = "AuthenticationFailed" )]
		MAI_AuthenticationFailedException = 3000,

		[EnumMember( Value = "NoRecipientMailAddressSet" )]
		NoRecipientMailAddressSetException,

		[EnumMember( Value = "NoSmtpServerAddressSet" )]
		NoSmtpServerAddressSetException,

		[EnumMember( Value = "NoSystemMailAddressSet" )]
		NoSystemMailAddressSetException,

		[EnumMember( Value = "RecipientMailAddressIsInvalid" )]
		RecipientMailAddressIsInvalidException,

		[EnumMember( Value = "SmtpConfigurationException" )]
		SmtpConfigurationException,

		[EnumMember( Value = "SystemMailAddressIsInvalid" )]
		SystemMailAddressIsInvalidException,

		#endregion mail

		#region holiday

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

		[EnumMember( Value = "EvaluationTimestampIsNotSupported" )]
		EvaluationTimestampIsNotSupportedException,

		[EnumMember( Value = "TimeBookingTimestampIsNotSupportedException" )]
		TimeBookingTimestampIsNotSupportedException,

		[EnumMember( Value = "CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException" )]
		CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException

		#endregion general
	}
}
