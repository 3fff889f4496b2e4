/*
 * Declares one int-backed enumeration that gives each key a fixed number; its members name the
 * columns or values of many tables and lists. Members that share a name prefix sit together in a
 * numeric block, so the number carries the grouping as well as the name: 100 to 104 all start with
 * Staff, and 2500 to 2512 all start with TimeBooking. Zero is kept for Undefined. The file holds
 * no logic. Any integer written out from these values reads back as whatever member now carries
 * that number, so changing a literal changes the meaning of values already stored.
 */
namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
   /// <summary>
   /// Schlüssel, die definieren, welche Informationen den Brokern zurückgegeben werden.
   /// Wichtige Hinweise:
   /// Soll der Programmierer einer Auswertung einen der Schlüsselbezeichner auswerten (d.h. auf einen Wert abfragen), dann muss der Schlüsselbezeichner mindestens im Select-Teil des SQL-Statements einer Auswertung stehen.
   /// Prinzipiell dürfen neue Schlüsselbezeichner vergeben werden. Vergibt ein Programmierer dabei einen Wert außerhalb seines zum Zeitpunkt der Erstellung des Codes zur Verfügung stehenden Wertebereiches, dann muss er diese Wertebereich zusätzlich um 500 erhöhen.
   /// </summary>
   public enum TableInformationKey
   {
      /// <summary>
      /// Zero is what default(TableInformationKey), a new array element or an unassigned field of
      /// this type holds, so testing against Undefined shows that a key was never set. Casting an
      /// int that no member uses still compiles, for example 2507. The result is an unnamed value:
      /// Enum.IsDefined reports false for it and ToString prints the bare number.
      /// </summary>
      Undefined = 0,

      /// <summary>
      /// User keys start at 51 rather than at a round block and run without gaps to 57. No member
      /// uses 1 to 50, so any value in that range is unnamed.
      /// </summary>
      UserUserName = 51,
      UserEmail = 52,
      UserStaff = 53,
      UserStaffNumber = 54,
      UserIsAllowedToUseApp = 55,
      UserIsAllowedToUseWorkflow = 56,
      UserIsLdapUser = 57,

      /// <summary>
      /// Staff keys occupy 100 to 104. A new staff key fits anywhere from 105 to 199 without
      /// touching the staff group block at 200.
      /// </summary>
      StaffSurname = 100,
      StaffForename = 101,
      StaffRfidIdentificationToken = 102,
      StaffStaffNumber = 103,
      StaffNfcIdentificationToken = 104,

      /// <summary>
      /// Staff group keys run from 200 to 220 with one hole at 212, which no member uses.
      /// StaffGroupTypeId (201) and StaffGroupType (207) are separate members with separate
      /// numbers, so a switch case for one does not match the other.
      /// </summary>
      StaffGroupName = 200,
      StaffGroupTypeId = 201,
      StaffGroupLeadershipStaff = 202,
      StaffGroupSubstituteStaff = 203,
      StaffGroupEMail = 204,
      StaffGroupComment = 205,
      StaffGroupHigherRankedStaffGroup = 206,
      StaffGroupType = 207,
      StaffGroupTypeName = 208,
      StaffGroupTypeDescription = 209,
      StaffGroupTypeHierarchyName = 210,
      StaffGroupTypeHierarchyDescription = 211,

      /// <summary>
      /// Values 213 and 214 resume the block after the hole at 212. StaffGroupIsActive at 215 falls
      /// between them and the later hierarchy keys, so value order here does not follow name
      /// prefix.
      /// </summary>
      SelectableStaffGroupStaffGroupName = 213,
      SelectableStaffGroupStaffGroupTypeName = 214,
      StaffGroupIsActive = 215,

      /// <summary>
      /// StaffGroupTypeHierarchy (216) and StaffGroupTypeHierarchyName (210) are different members.
      /// The block ends at SelectableStaffGroupNumber = 220.
      /// </summary>
      StaffGroupTypeHierarchy = 216,
      StaffGroupTypeHierarchyOfTypeName = 217,
      StaffGroupTypeHierarchyOfTypeDescription = 218,
      StaffGroupNumber = 219,
      SelectableStaffGroupNumber = 220,

      /// <summary>
      /// Daily keys take 1000 to 1009 without gaps. No member uses 221 to 999.
      /// </summary>
      DailyActualHours = 1000,
      DailyLeaveHours = 1001,
      DailyAllocatedTime = 1002,
      DailyLeaveTypes = 1003,
      DailyTotalOfficialAbsenceTime = 1004,
      DailyIsHoliday = 1005,
      DailyTimeAccountCorrection = 1006,
      DailyBookedBreaksTime = 1007,
      DailyForcedBreaksTime = 1008,
      DailyBreaksTime = 1009,

      /// <summary>
      /// WeeklyActualHours is the only member of its block at 1500, which lies halfway between the
      /// daily block at 1000 and the booking pair block at 2000.
      /// </summary>
      WeeklyActualHours = 1500,

      BookingPairCome = 2000,
      BookingPairGo = 2001,
      BookingPairEvaluatedHours = 2002,
      BookingPairWorkingDayWeekDay = 2003,
      BookingPairAbsenceType = 2004,
      BookingPairAbsenceHours = 2005,
      BookingPairWorkingDayDate = 2006,

      /// <summary>
      /// TimeBooking keys run 2500 to 2512 but leave out 2507. TimeBookingBookingOrigin is 2506 and
      /// TimeBookingIsDeleted is 2508, so a cast of 2507 gives no named member.
      /// </summary>
      TimeBookingServerTimestamp = 2500,
      TimeBookingClientTimestamp = 2501,
      TimeBookingCalculationTimestamp = 2502,
      TimeBookingBookingType = 2503,
      TimeBookingBookingStaff = 2504,
      TimeBookingBookingTerminal = 2505,
      TimeBookingBookingOrigin = 2506,
      TimeBookingIsDeleted = 2508,
      TimeBookingIsEdited = 2509,
      TimeBookingIsStaffCreator = 2510,
      TimeBookingIsSupplemented = 2511,
      TimeBookingStaffNumber = 2512,

      /// <summary>
      /// PairTimeBooking keys sit 100 above the TimeBooking block, and matching suffixes keep the
      /// same last two digits. For example, BookingOrigin is 2506 there and 2606 here, and
      /// IsDeleted is 2508 and 2608; 2607 is left out just as 2507 is. At 2602 the suffix reads
      /// CalculationTimestampTime where the other block has CalculationTimestamp. Values 2613 to
      /// 2615 have no counterpart in the 2500 block.
      /// </summary>
      PairTimeBookingServerTimestamp = 2600,
      PairTimeBookingClientTimestamp = 2601,
      PairTimeBookingCalculationTimestampTime = 2602,
      PairTimeBookingBookingType = 2603,
      PairTimeBookingBookingStaff = 2604,
      PairTimeBookingBookingTerminal = 2605,
      PairTimeBookingBookingOrigin = 2606,
      PairTimeBookingIsDeleted = 2608,
      PairTimeBookingIsEdited = 2609,
      PairTimeBookingIsStaffCreator = 2610,
      PairTimeBookingIsSupplemented = 2611,
      PairTimeBookingStaffNumber = 2612,
      PairTimeBookingCalculationTimestampDate = 2613,
      PairTimeBookingWorkingDay = 2614,
      PairTimeBookingPairValidity = 2615,

      /// <summary>
      /// Keys 2700 to 2703 carry neither Come nor Go in their names; every key from 2704 on carries
      /// one of the two.
      /// </summary>
      TimeBookingPairValidity = 2700,
      TimeBookingPairWorkingDay = 2701,
      TimeBookingPairStaff = 2702,
      TimeBookingPairStaffNumber = 2703,
      TimeBookingPairComeBookingType = 2704,
      TimeBookingPairComeCalculationTimestamp = 2705,
      TimeBookingPairComeTerminal = 2706,
      TimeBookingPairComeOrigin = 2707,
      TimeBookingPairComeIsSupplemented = 2708,
      TimeBookingPairComeIsEdited = 2709,
      TimeBookingPairComeIsStaffCreatorOfBooking = 2710,

      /// <summary>
      /// The Go keys repeat the Come keys' suffixes in the same order, so each Go key is its Come
      /// counterpart plus 7. For example, ComeTerminal 2706 becomes GoTerminal 2713, and
      /// ComeIsStaffCreatorOfBooking 2710 becomes 2717.
      /// </summary>
      TimeBookingPairGoBookingType = 2711,
      TimeBookingPairGoCalculationTimestamp = 2712,
      TimeBookingPairGoTerminal = 2713,
      TimeBookingPairGoOrigin = 2714,
      TimeBookingPairGoIsSupplemented = 2715,
      TimeBookingPairGoIsEdited = 2716,
      TimeBookingPairGoIsStaffCreatorOfBooking = 2717,

      /// <summary>
      /// Keys 3002 to 3008 follow the weekday order Monday to Sunday, so a day's key is 3002 plus
      /// its index counting Monday as 0; Wednesday is 3002 + 2 = 3004. This holds only for these
      /// literals, since the enum declares no such arithmetic itself. WeeklyWorkScheduleNumber
      /// follows at 3009.
      /// </summary>
      WeeklyWorkScheduleName = 3000,
      WeeklyWorkScheduleDescription = 3001,
      WeeklyWorkScheduleMondayWorkSchedule = 3002,
      WeeklyWorkScheduleTuesdayWorkSchedule = 3003,
      WeeklyWorkScheduleWednesdayWorkSchedule = 3004,
      WeeklyWorkScheduleThursdayWorkSchedule = 3005,
      WeeklyWorkScheduleFridayWorkSchedule = 3006,
      WeeklyWorkScheduleSaturdayWorkSchedule = 3007,
      WeeklyWorkScheduleSundayWorkSchedule = 3008,
      WeeklyWorkScheduleNumber = 3009,

      /// <summary>
      /// Daily work schedule keys start at 3100 and jump to 3103, leaving 3101 and 3102 unnamed.
      /// The template block at 3200 repeats the same suffixes at the same last two digits,
      /// including the hole at 3201 and 3202. So TemplateIsWorkingDay is 3204 where the plain key
      /// is 3104.
      /// </summary>
      DailyWorkScheduleName = 3100,
      DailyWorkScheduleAllocatedTime = 3103,
      DailyWorkScheduleIsWorkingDay = 3104,
      DailyWorkScheduleWorkingTimePeriods = 3105,
      DailyWorkScheduleIsEvaluatingOnNonWorkingDay = 3106,

      DailyWorkScheduleTemplateName = 3200,
      DailyWorkScheduleTemplateAllocatedTime = 3203,
      DailyWorkScheduleTemplateIsWorkingDay = 3204,
      DailyWorkScheduleTemplateWorkingTimePeriods = 3205,
      DailyWorkScheduleTemplateIsEvaluatingOnNonWorkingDay = 3206,

      /// <summary>
      /// Break keys split the 3300 block by tens: fixed at 3300 and 3301, flexible at 3310 to 3313,
      /// working-time-depending at 3320 to 3322 and working-day at 3330 to 3332. The last two tens
      /// use the same last digit for the same suffix (WorkedHours 0, Duration 1, ForceBreak 2). The
      /// flexible ten instead has Duration at 3312 and ForceBreak at 3313, because Start and End
      /// come first.
      /// </summary>
      BreakFixedStart = 3300,
      BreakFixedEnd = 3301,
      BreakFlexibleStart = 3310,
      BreakFlexibleEnd = 3311,
      BreakFlexibleDuration = 3312,
      BreakFlexibleForceBreak = 3313,
      BreakWorkingTimeDependingWorkedHours = 3320,
      BreakWorkingTimeDependingDuration = 3321,
      BreakWorkingTimeDependingForceBreak = 3322,
      BreakWorkingDayWorkedHours = 3330,
      BreakWorkingDayDuration = 3331,
      BreakWorkingDayForceBreak = 3332,

      /// <summary>
      /// Contract keys use 4000 to 4004, which leaves 4005 to 4099 free before the distribution
      /// module block at 4100.
      /// </summary>
      ContractName = 4000,
      ContractDescription = 4001,
      ContractAllocatedWeeklyWorkSchedule = 4002,
      ContractAllocatedShiftSchedule = 4003,
      ContractNumber = 4004,

      /// <summary>
      /// Distribution module keys skip 4101. Because DistributionModuleType is 4100 and Feature1 is
      /// 4102, Feature n equals 4101 + n for n from 1 to 5, so Feature5 = 4106. IsValid follows at
      /// 4107.
      /// </summary>
      DistributionModuleType = 4100,
      DistributionModuleFeature1 = 4102,
      DistributionModuleFeature2 = 4103,
      DistributionModuleFeature3 = 4104,
      DistributionModuleFeature4 = 4105,
      DistributionModuleFeature5 = 4106,
      DistributionModuleIsValid = 4107,

      /// <summary>
      /// Change history keys nest sub-blocks inside 5000. Who, when and change type take 5000 to
      /// 5002, booking changes start at 5100, absence cause changes at 5150 and absence changes at
      /// 5200. A new general key fits at 5003 to 5099 without colliding with the booking sub-block.
      /// </summary>
      ChangeHistoryWho = 5000,
      ChangeHistoryWhen = 5001,
      ChangeHistoryChangeType = 5002,
      /// <summary>
      /// Booking change keys reuse the TimeBooking last digits only in part. BookingServerTimestamp
      /// 5100 pairs with 2500 and BookingIsDeleted 5108 with 2508. However, 5107 holds
      /// GeoCoordinates where the 2500 block has a hole, and 5112 holds Reason, which pushes
      /// StaffNumber to 5113 instead of matching 2512.
      /// </summary>
      ChangeHistoryBookingsBookingServerTimestamp = 5100,
      ChangeHistoryBookingsBookingClientTimestamp = 5101,
      ChangeHistoryBookingsBookingCalculationTimestamp = 5102,
      ChangeHistoryBookingsBookingType = 5103,
      ChangeHistoryBookingsBookingStaff = 5104,
      ChangeHistoryBookingsBookingTerminal = 5105,
      ChangeHistoryBookingsBookingOrigin = 5106,
      ChangeHistoryBookingsBookingGeoCoordinates = 5107,
      ChangeHistoryBookingsBookingIsDeleted = 5108,
      ChangeHistoryBookingsBookingIsEdited = 5109,
      ChangeHistoryBookingsBookingIsStaffCreator = 5110,
      ChangeHistoryBookingsBookingIsSupplemented = 5111,
      ChangeHistoryBookingsReason = 5112,
      ChangeHistoryBookingsBookingStaffNumber = 5113,
      /// <summary>
      /// Absence cause change keys take 5150 to 5155, so the booking change sub-block can grow only
      /// to 5149 before it would collide with ChangeHistoryAbsenceCausesName.
      /// </summary>
      ChangeHistoryAbsenceCausesName = 5150,
      ChangeHistoryAbsenceCausesAbbreviation = 5151,
      ChangeHistoryAbsenceCausesColor = 5152,
      ChangeHistoryAbsenceCausesIsOnlyInformational = 5153,
      ChangeHistoryAbsenceCausesIsRelevantForLeaveCalculation = 5154,
      ChangeHistoryAbsenceCausesIsActive = 5155,
      /// <summary>
      /// Absence change keys start at 5200 and skip 5201, 5202 and 5212. StaffGroupNumber closes
      /// the sub-block at 5215, after Reason at 5214.
      /// </summary>
      ChangeHistoryAbsencesAbsenceCause = 5200,
      ChangeHistoryAbsencesStaff = 5203,
      ChangeHistoryAbsencesStaffStaffNumber = 5204,
      ChangeHistoryAbsencesStaffGroupName = 5205,
      ChangeHistoryAbsencesStaffGroupTypeName = 5206,
      ChangeHistoryAbsencesFirstDayOfAbsence = 5207,
      ChangeHistoryAbsencesLastDayOfAbsence = 5208,
      ChangeHistoryAbsencesCalculationTypeForAbsenceDuration = 5209,
      ChangeHistoryAbsencesFixedDurationValue = 5210,
      ChangeHistoryAbsencesIsOnlyValidAtWorkingDays = 5211,
      ChangeHistoryAbsencesDayEvaluation = 5213,
      ChangeHistoryAbsencesReason = 5214,
      ChangeHistoryAbsencesStaffGroupNumber = 5215,

      /// <summary>
      /// Absence cause keys leave holes at 6002, 6006, 6009, 6010 and 6014 to 6019. The Default
      /// keys (6003, 6004, 6007) and their counterparts without Default (6020 to 6022) are distinct
      /// members, so code handling one of a pair does not cover the other.
      /// </summary>
      AbsenceCauseName = 6000,
      AbsenceCauseAbbreviation = 6001,
      AbsenceCauseDefaultForCalculationTypeOfAbsenceDuration = 6003,
      AbsenceCauseDefaultDuration = 6004,
      AbsenceCauseIsRelevantForLeave = 6005,
      AbsenceCauseIsDefaultOnlyValidAtWorkingDays = 6007,
      AbsenceCauseDefaultDayEvaluation = 6008,
      AbsenceCauseIsActive = 6011,
      AbsenceCauseIsPredefined = 6012,
      AbsenceCauseIsOnlyInformational = 6013,
      AbsenceCauseCalculationTypeOfAbsenceDuration = 6020,
      AbsenceCauseDuration = 6021,
      AbsenceCauseIsOnlyValidAtWorkingDays = 6022,
      AbsenceCauseIsAFullDayAbsence = 6023,
      AbsenceCauseColor = 6024,
      /// <summary>
      /// The member named just AbsenceCause (6100) opens the absence block, not the absence cause
      /// block that ends at 6024. Its name is also the prefix of every 60xx key, so only its value
      /// separates it from them.
      /// </summary>
      AbsenceCause = 6100,
      AbsenceFirstDayOfAbsence = 6101,
      AbsenceLastDayOfAbsence = 6102,
      AbsenceStaff = 6103,
      AbsenceCalculationTypeForAbsenceDuration = 6104,
      AbsenceFixedDurationValue = 6105,
      AbsenceIsOnlyValidAtWorkingDays = 6106,
      AbsenceDayEvaluation = 6107,
      AbsenceStaffGroup = 6108,
      AbsenceStaffNumber = 6109,
      AbsenceStaffGroupNumber = 6110,
      AbsenceWeekdayValidity = 6111,

      /// <summary>
      /// Holiday definition keys (7000 to 7006) and holiday keys (7007 to 7009) share one block
      /// with no split between them. A definition key appended at 7010 would therefore land after
      /// the holiday keys.
      /// </summary>
      HolidayDefinitionName = 7000,
      HolidayDefinitionAppraisal = 7001,
      HolidayDefinitionDateType = 7002,
      HolidayDefinitionCustomDate = 7003,
      HolidayDefinitionRecurringMode = 7004,
      HolidayDefinitionFirstRelevantYear = 7005,
      HolidayDefinitionLastRelevantYear = 7006,
      HolidayName = 7007,
      HolidayDate = 7008,
      HolidayAppraisal = 7009,

      /// <summary>
      /// Variable correction keys use 8000 to 8003 and 8005, leaving 8004 unnamed. The auto block
      /// at 8100 repeats the same last two digits, including the hole at 8104, so each auto key is
      /// the plain key plus 100.
      /// </summary>
      VariableTimeAccountCorrectionStaff = 8000,
      VariableTimeAccountCorrectionWorkingDay = 8001,
      VariableTimeAccountCorrectionCreditedHours = 8002,
      VariableTimeAccountCorrectionComment = 8003,
      VariableTimeAccountCorrectionStaffNumber = 8005,

      AutoVariableTimeAccountCorrectionStaff = 8100,
      AutoVariableTimeAccountCorrectionWorkingDay = 8101,
      AutoVariableTimeAccountCorrectionCreditedHours = 8102,
      AutoVariableTimeAccountCorrectionComment = 8103,
      AutoVariableTimeAccountCorrectionStaffNumber = 8105,

      /// <summary>
      /// In the 9000 block, user document keys take only 9001, 9002, 9004, 9006 and 9009, so 9000,
      /// 9003, 9005, 9007 and 9008 name nothing. No member uses 10000 to 10999.
      /// </summary>
      UserDocumentsCreationDate = 9001,
      UserDocumentsType = 9002,
      UserDocumentsName = 9004,
      UserDocumentsFileSize = 9006,
      UserDocumentsCreator = 9009,

      /// <summary>
      /// Leave entitlement definition keys use 11000 to 11005. The leave amount keys start a
      /// sub-block at 11100 and run to LeaveStaffNumber at 11111, so a new definition key can go up
      /// to 11099.
      /// </summary>
      LeaveEntitlementDefinitionNumber = 11000,
      LeaveEntitlementDefinitionName = 11001,
      LeaveEntitlementDefinitionSpecialEntitlementForDisability = 11002,
      LeaveEntitlementDefinitionIsUsed = 11003,
      LeaveEntitlementDefinitionAmountOfFullMonthsForReceivingFullBasicLeaveEntitlement = 11004,
      LeaveEntitlementDefinitionStaffSeniorityDueDate = 11005,
      LeaveEntitlementBasic = 11100,
      LeaveEntitlementAdditional = 11101,
      LeaveEntitlementTakenOver = 11102,
      LeaveEntitlementTotal = 11103,
      LeaveTaken = 11104,
      LeavePlanned = 11105,
      LeavePaid = 11106,
      LeaveExpired = 11107,
      LeaveTakenOver = 11108,
      LeaveResidual = 11109,
      LeaveStaff = 11110,
      LeaveStaffNumber = 11111,

      /// <summary>
      /// Time account list keys run 12000 to 12018 but leave out 12005, which lies between
      /// SummedPremium at 12004 and SummedVariableTimeAccountCorrection at 12006.
      /// </summary>
      TimeAccountListStaff = 12000,
      TimeAccountListSummedCreditedWorkedHours = 12001,
      TimeAccountListSummedAllocatedHours = 12002,
      TimeAccountListSummedEvaluatedAbsenceHours = 12003,
      TimeAccountListSummedPremium = 12004,
      TimeAccountListSummedVariableTimeAccountCorrection = 12006,
      TimeAccountListBalanceBeforeMonth = 12007,
      TimeAccountListBalanceAfterMonth = 12008,
      TimeAccountListTimeAccountCorrections = 12009,
      TimeAccountListBalanceInMonth = 12010,
      TimeAccountListSummedCreditedHours = 12011,
      TimeAccountListStaffNumber = 12012,
      /// <summary>
      /// Three ranges list the same six correction kinds in the same order: 12013 to 12018 here,
      /// 13015 to 13020 in the credited time overview and 14011 to 14016 in the trend. The order is
      /// fixed, holiday, auto variable, auto fixed, auto included overtime and premium. Because the
      /// offsets differ, no fixed difference converts a key from one list into another's.
      /// </summary>
      TimeAccountListSummedFixedTimeAccountCorrection = 12013,
      TimeAccountListSummedHolidayTimeAccountCorrection = 12014,
      TimeAccountListSummedAutoVariableTimeAccountCorrection = 12015,
      TimeAccountListSummedAutoFixedTimeAccountCorrection = 12016,
      TimeAccountListSummedAutoIncludedOvertimeTimeAccountCorrection = 12017,
      TimeAccountListSummedPremiumTimeAccountCorrection = 12018,

      CreditedTimeOverviewStaff = 13000,
      CreditedTimeOverviewTotalTime = 13001,
      CreditedTimeOverviewTotalTimeOfTimeBookingPairs = 13002,
      CreditedTimeOverviewTotalOfficialAbsenceTime = 13003,
      CreditedTimeOverviewTotalBookedBreaksTime = 13004,
      CreditedTimeOverviewTotalBreaksTimeCorrection = 13005,
      CreditedTimeOverviewTotalBreaksTime = 13006,
      CreditedTimeOverviewTotalAllocatedTime = 13007,
      CreditedTimeOverviewTotalAbsenceTime = 13008,
      CreditedTimeOverviewTotalVariableTimeAccountCorrection = 13009,
      CreditedTimeOverviewTotalTimeWithAbsenceTime = 13010,
      CreditedTimeOverviewCarryOverWorkingTime = 13011,
      CreditedTimeOverviewTotalPremium = 13012,
      CreditedTimeOverviewTotalPremiumOfPremiumDefinitions = 13013,
      CreditedTimeOverviewStaffNumber = 13014,
      CreditedTimeOverviewTotalFixedTimeAccountCorrection = 13015,
      CreditedTimeOverviewTotalHolidayTimeAccountCorrection = 13016,
      CreditedTimeOverviewTotalAutoVariableTimeAccountCorrection = 13017,
      CreditedTimeOverviewTotalAutoFixedTimeAccountCorrection = 13018,
      CreditedTimeOverviewTotalAutoIncludedOvertimeTimeAccountCorrection = 13019,
      CreditedTimeOverviewTotalPremiumTimeAccountCorrection = 13020,

      TimeAccountTrendMonthDefinition = 14000,
      TimeAccountTrendBalanceBeforeMonth = 14001,
      TimeAccountTrendBalanceAfterMonth = 14002,
      TimeAccountTrendTotalTime = 14003,
      TimeAccountTrendTotalAbsenceTime = 14004,
      TimeAccountTrendTotalTimeWithAbsenceTime = 14005,
      TimeAccountTrendTotalAllocatedTime = 14006,
      TimeAccountTrendCarryOverWorkingTime = 14007,
      TimeAccountTrendTotalVariableTimeAccountCorrection = 14008,
      TimeAccountTrendTotalPremium = 14009,
      TimeAccountTrendTotalConsideredPremium = 14010,
      TimeAccountTrendTotalFixedTimeAccountCorrection = 14011,
      TimeAccountTrendTotalHolidayTimeAccountCorrection = 14012,
      TimeAccountTrendTotalAutoVariableTimeAccountCorrection = 14013,
      TimeAccountTrendTotalAutoFixedTimeAccountCorrection = 14014,
      TimeAccountTrendTotalAutoIncludedOvertimeTimeAccountCorrection = 14015,
      TimeAccountTrendTotalPremiumTimeAccountCorrection = 14016,

      /// <summary>
      /// Time balance list keys 15000 to 15023 share their prefix with a second TimeBalanceList
      /// block at 53500. The two ranges are separate, so TimeBalanceListValidity exists only at
      /// 53516 and has no member in this block.
      /// </summary>
      TimeBalanceListDate = 15000,
      TimeBalanceListWeekday = 15001,
      TimeBalanceListAdjustedBookedWorkingTime = 15002,
      TimeBalanceListBookedWorkingTime = 15003,
      TimeBalanceListGo = 15004,
      TimeBalanceListTotalTimeOfTimeBookingPairs = 15005,
      TimeBalanceListTotalTimeOfDay = 15006,
      TimeBalanceListTotalTimeOfWeek = 15007,
      TimeBalanceListAllocatedTime = 15008,
      TimeBalanceListBookedBreaksTime = 15009,
      TimeBalanceListBreaksTimeCorrection = 15010,
      TimeBalanceListBreaksTime = 15011,
      TimeBalanceListAbsenceTime = 15012,
      TimeBalanceListTimeAccountCorrection = 15013,
      TimeBalanceListOfficialAbsenceTime = 15014,
      TimeBalanceListTimeAccount = 15015,
      TimeBalanceListPremiumOfPremiumDefinition = 15016,
      TimeBalanceListBalance = 15017,
      TimeBalanceListBalanceChangeWithoutTimeAccountCorrection = 15018,
      TimeBalanceListWorkingTimePeriodCorrection = 15019,
      TimeBalanceListTotalBookedWorkingTimes = 15020,
      TimeBalanceListTotalBookedWorkingTimesDeduction = 15021,
      TimeBalanceListMandatoryOvertime = 15022,
      TimeBalanceListLeaveInformation = 15023,

      /// <summary>
      /// From 16000 to 22000, each table takes the next multiple of 1000 and uses only its first
      /// values, at most 14 (22000 to 22013). Every block therefore keeps hundreds of free values
      /// for further keys of its own table.
      /// </summary>
      AssignedUserOfRoleUser = 16000,
      AssignedUserOfRoleHasAccessRightForAllStaff = 16001,
      AssignedUserOfRoleHasAccessRightForOwnStaff = 16002,
      AssignedUserOfRoleStaffGroupIds = 16003,

      /// <summary>
      /// The names WorkingDayListStaff here and WorkingDayList_Date at 72500 differ by the
      /// underscore, which is why both can exist as members of one enum.
      /// </summary>
      WorkingDayListStaff = 17000,
      WorkingDayListAllocatedWorkingDays = 17001,
      WorkingDayListWorkedDays = 17002,
      WorkingDayListAllocatedWorkingDaysWithoutTimeBooking = 17003,
      WorkingDayListAbsenceDaysForAbsenceCause = 17004,
      WorkingDayListStaffNumber = 17005,

      PremiumRegulationNumber = 18000,
      PremiumRegulationName = 18001,
      PremiumRegulationDescription = 18002,
      PremiumRegulationPremiumOverview = 18003,

      PremiumDefinitionName = 19000,
      PremiumDefinitionShortName = 19001,
      PremiumDefinitionPremiumType = 19002,
      PremiumDefinitionIsAddedAutomaticallyToNewPremiumRegulation = 19003,
      PremiumDefinitionIsActive = 19004,

      ErrorHistoryCategory = 20000,
      ErrorHistoryType = 20001,
      ErrorHistoryTimestamp = 20002,

      RoleName = 21000,
      RoleDescription = 21001,
      RoleIsPredefined = 21002,
      RoleIsSpecial = 21003,
      RoleUsableAccessRightType = 21004,
      RoleIsDefaultRoleForStaff = 21005,

      WorkingDayProtocolStaff = 22000,
      WorkingDayProtocolStaffNumber = 22001,
      WorkingDayProtocolAllocatedWorkingDayAppraisal = 22002,
      WorkingDayProtocolWorkedDayAppraisal = 22003,
      WorkingDayProtocolHasAnyEvaluatedAbsence = 22004,
      WorkingDayProtocolAbsenceCausesOfEvaluatedAbsences = 22005,
      WorkingDayProtocolBookedWorkingDay = 22006,
      WorkingDayProtocolStartOfBookedWorkedTime = 22007,
      WorkingDayProtocolEndOfBookedWorkedTime = 22008,
      WorkingDayProtocolAmountOfBookedBreaks = 22009,
      WorkingDayProtocolAllocatedTime = 22010,
      WorkingDayProtocolTotalTime = 22011,
      WorkingDayProtocolCarryOverWorkingTime = 22012,
      WorkingDayProtocolTotalBookedWorkingTimes = 22013,

      /// <summary>
      /// These Plus6TroubleBooking keys run 23000 to 23006, and more keys with the same prefix sit
      /// in the block at 56500. A range check against 23000 to 23999 alone therefore misses some
      /// members with that prefix.
      /// </summary>
      Plus6TroubleBookingTransferred = 23000,
      Plus6TroubleBookingTroubleType = 23001,
      Plus6TroubleBookingMediaId = 23002,
      Plus6TroubleBookingStaffNumber = 23003,
      Plus6TroubleBookingBookingTimestamp = 23004,
      Plus6TroubleBookingBookingType = 23005,
      Plus6TroubleBookingTerminalId = 23006,

      /// <summary>
      /// Fixed correction keys at 24000 and auto fixed keys at 24100 keep equal last digits for
      /// each suffix (Staff 0, StaffNumber 1, WorkingDay 2, FixedBalance 3, Comment 4), so each
      /// auto key is the plain key plus 100. Unlike the variable correction blocks at 8000 and
      /// 8100, StaffNumber here ends in 1, not 5.
      /// </summary>
      FixedTimeAccountCorrectionStaff = 24000,
      FixedTimeAccountCorrectionStaffNumber = 24001,
      FixedTimeAccountCorrectionWorkingDay = 24002,
      FixedTimeAccountCorrectionFixedBalance = 24003,
      FixedTimeAccountCorrectionComment = 24004,

      AutoFixedTimeAccountCorrectionStaff = 24100,
      AutoFixedTimeAccountCorrectionStaffNumber = 24101,
      AutoFixedTimeAccountCorrectionWorkingDay = 24102,
      AutoFixedTimeAccountCorrectionFixedBalance = 24103,
      AutoFixedTimeAccountCorrectionComment = 24104,

      /// <summary>
      /// The 24200 and 24300 sub-blocks follow the same layout for Staff (0), StaffNumber (1) and
      /// WorkingDay (2). At digit 3 they hold different value keys, CreditedWorkingTime at 24203
      /// and Value at 24303, and the premium sub-block has no Comment key at 24304.
      /// </summary>
      AutoIncludedOvertimeTimeAccountCorrectionStaff = 24200,
      AutoIncludedOvertimeTimeAccountCorrectionStaffNumber = 24201,
      AutoIncludedOvertimeTimeAccountCorrectionWorkingDay = 24202,
      AutoIncludedOvertimeTimeAccountCorrectionCreditedWorkingTime = 24203,
      AutoIncludedOvertimeTimeAccountCorrectionComment = 24204,

      PremiumTimeAccountCorrectionStaff = 24300,
      PremiumTimeAccountCorrectionStaffNumber = 24301,
      PremiumTimeAccountCorrectionWorkingDay = 24302,
      PremiumTimeAccountCorrectionValue = 24303,

      /// <summary>
      /// Time account overview keys put StaffNumber at 25000 and Staff at 25001, the reverse of the
      /// correction blocks at 24000. The last digit alone therefore does not tell which of the two
      /// a key is.
      /// </summary>
      TimeAccountOverviewStaffNumber = 25000,
      TimeAccountOverviewStaff = 25001,
      TimeAccountOverviewClosingDate = 25002,
      TimeAccountOverviewLastCalculatedBalanceWorkingDay = 25003,
      TimeAccountOverviewLastCalculatedBalanceBalance = 25004,

      /// <summary>
      /// ContractAssignmentInfo keys 26000 to 26005 and StaffAssignedToWeeklyWorkSchedule keys
      /// 28000 to 28006 share StaffNumber, Forename and Surname at last digits 0, 1 and 2. After
      /// that they diverge: the weekly schedule block inserts ContractNumber and ContractName
      /// before its AssignedFrom at 28005.
      /// </summary>
      ContractAssignmentInfoStaffNumber = 26000,
      ContractAssignmentInfoStaffForename = 26001,
      ContractAssignmentInfoStaffSurname = 26002,
      ContractAssignmentInfoAssignedFrom = 26003,
      ContractAssignmentInfoAssignedTo = 26004,
      ContractAssignmentInfoStaffIsShiftWorker = 26005,

      ContractsUsingWeeklyWorkScheduleNumber = 27000,
      ContractsUsingWeeklyWorkScheduleName = 27001,

      StaffAssignedToWeeklyWorkScheduleStaffNumber = 28000,
      StaffAssignedToWeeklyWorkScheduleStaffForename = 28001,
      StaffAssignedToWeeklyWorkScheduleStaffSurname = 28002,
      StaffAssignedToWeeklyWorkScheduleContractNumber = 28003,
      StaffAssignedToWeeklyWorkScheduleContractName = 28004,
      StaffAssignedToWeeklyWorkScheduleAssignedFrom = 28005,
      StaffAssignedToWeeklyWorkScheduleAssignedTo = 28006,

      /// <summary>
      /// Holiday correction keys 29000 to 29004 keep the fixed correction layout for Staff,
      /// StaffNumber, WorkingDay and Comment. Digit 3 holds Value here, where the fixed block has
      /// FixedBalance.
      /// </summary>
      HolidayTimeAccountCorrectionStaff = 29000,
      HolidayTimeAccountCorrectionStaffNumber = 29001,
      HolidayTimeAccountCorrectionWorkingDay = 29002,
      HolidayTimeAccountCorrectionValue = 29003,
      HolidayTimeAccountCorrectionComment = 29004,

      /// <summary>
      /// Mandatory overtime keys 30000 to 30007 line up suffix for suffix with the group keys 40000
      /// to 40007, so each group key is the staff key plus 10000. The only difference is that
      /// digits 0 and 1 are Staff and StaffNumber here and StaffGroup and StaffGroupNumber there.
      /// </summary>
      MandatoryOvertimeStaff = 30000,
      MandatoryOvertimeStaffNumber = 30001,
      MandatoryOvertimeFirstWorkingDay = 30002,
      MandatoryOvertimeStartTime = 30003,
      MandatoryOvertimeImpact = 30004,
      MandatoryOvertimeLastWorkingDay = 30005,
      MandatoryOvertimeEndTime = 30006,
      MandatoryOvertimeEvaluateWorkingTimesOnNonWorkingDay = 30007,

      IrregularityReportStaffVisibilityListStaffNumber = 31000,
      IrregularityReportStaffVisibilityListStaffForename = 31001,
      IrregularityReportStaffVisibilityListStaffSurname = 31002,

      /// <summary>
      /// Plus7TroubleBooking keys 32000 to 32005 share Transferred and TroubleType at last digits 0
      /// and 1 with the block at 23000. From digit 2 on the order differs: BookingTimestamp is
      /// 32002 here and 23004 there.
      /// </summary>
      Plus7TroubleBookingTransferred = 32000,
      Plus7TroubleBookingTroubleType = 32001,
      Plus7TroubleBookingBookingTimestamp = 32002,
      Plus7TroubleBookingBookingType = 32003,
      Plus7TroubleBookingUID = 32004,
      Plus7TroubleBookingTerminalId = 32005,

      /// <summary>
      /// Wage type keys take 33000 to 33002 and export definition keys take a sub-block at 33100,
      /// so two tables split this block at the hundred, as the change history block does at 5100.
      /// </summary>
      WageTypeExternalId = 33000,
      WageTypeDescription = 33001,
      WageTypeIsCalculationDefined = 33002,

      ExportDefinitionNumber = 33100,
      ExportDefinitionDescription = 33101,

      /// <summary>
      /// StaffWithDeviantStaffNumber keys end at 34005. No member lies between 34005 and 40000, the
      /// widest gap in the enum.
      /// </summary>
      StaffWithDeviantStaffNumberForename = 34000,
      StaffWithDeviantStaffNumberSurname = 34001,
      StaffWithDeviantStaffNumberOriginalStaffNumber = 34002,
      StaffWithDeviantStaffNumberDeviantStaffNumberForDalug = 34003,
      StaffWithDeviantStaffNumberDeviantStaffNumberForLodas = 34004,
      StaffWithDeviantStaffNumberDeviantStaffNumberForLexware = 34005,

      GroupMandatoryOvertimeStaffGroup = 40000,
      GroupMandatoryOvertimeStaffGroupNumber = 40001,
      GroupMandatoryOvertimeFirstWorkingDay = 40002,
      GroupMandatoryOvertimeStartTime = 40003,
      GroupMandatoryOvertimeImpact = 40004,
      GroupMandatoryOvertimeLastWorkingDay = 40005,
      GroupMandatoryOvertimeEndTime = 40006,
      GroupMandatoryOvertimeEvaluateWorkingTimesOnNonWorkingDay = 40007,

      /// <summary>
      /// WorkflowOverview keys 41000 to 41006 and WorkflowTaskWorkflow keys 42000 to 42006 carry
      /// the same seven suffixes in the same order: Started, Type, StaffNumber, Staff, Period,
      /// State and Updated. So each task key is its overview key plus 1000. The task block adds
      /// NextState at 42007.
      /// </summary>
      WorkflowOverviewStarted = 41000,
      WorkflowOverviewType = 41001,
      WorkflowOverviewStaffNumber = 41002,
      WorkflowOverviewStaff = 41003,
      WorkflowOverviewPeriod = 41004,
      WorkflowOverviewState = 41005,
      WorkflowOverviewUpdated = 41006,

      WorkflowTaskWorkflowStarted = 42000,
      WorkflowTaskWorkflowType = 42001,
      WorkflowTaskWorkflowStaffNumber = 42002,
      WorkflowTaskWorkflowStaff = 42003,
      WorkflowTaskWorkflowPeriod = 42004,
      WorkflowTaskWorkflowState = 42005,
      WorkflowTaskWorkflowUpdated = 42006,
      WorkflowTaskNextState = 42007,

      /// <summary>
      /// WorkflowsOfCurrentUserList keys keep only Started, Type, Period and State and number them
      /// 43000 to 43003. They therefore do not follow the 41000 digits: Period is 43002 here but
      /// 41004 there.
      /// </summary>
      WorkflowsOfCurrentUserListStarted = 43000,
      WorkflowsOfCurrentUserListType = 43001,
      WorkflowsOfCurrentUserListPeriod = 43002,
      WorkflowsOfCurrentUserListState = 43003,

      /// <summary>
      /// Shift keys split the 44000 block by tens: shift schedule at 44000, daily shift schedule at
      /// 44010, shift sequence definition at 44020 and shift group at 44030. The daily shift
      /// schedule ten already uses seven values (44010 to 44016), so it can take three more before
      /// reaching 44020.
      /// </summary>
      ShiftScheduleNumber = 44000,
      ShiftScheduleName = 44001,
      ShiftScheduleDescription = 44002,

      DailyShiftScheduleNumber = 44010,
      DailyShiftScheduleName = 44011,
      DailyShiftScheduleShortName = 44012,
      DailyShiftScheduleColor = 44013,
      DailyShiftScheduleOfficialTimeFrame = 44014,
      DailyShiftScheduleBookingTimeFrame = 44015,
      DailyShiftScheduleIsCompletelyConfigured = 44016,

      ShiftSequenceDefinitionNumber = 44020,
      ShiftSequenceDefinitionName = 44021,
      ShiftSequenceDefinitionDuration = 44022,
      ShiftSequenceDefinitionIsCompletelyConfigured = 44023,

      /// <summary>
      /// Shift group keys put Name at 44030 and Number at 44031. The other tens in this block have
      /// Number first.
      /// </summary>
      ShiftGroupName = 44030,
      ShiftGroupNumber = 44031,
      ShiftGroupNameOfAssignedShiftSequenceDefinition = 44032,
      ShiftGroupSequenceDurationOfAssignedShiftSequenceDefinition = 44033,
      ShiftGroupSequenceStartDate = 44034,
      ShiftGroupIsCompletelyConfigured = 44035,

      /// <summary>
      /// The 45000 block also puts Name before Number, at 45000 and 45001, with the assigned shift
      /// sequence name at 45002.
      /// </summary>
      SelectShiftGroupsForShiftGroupAssignmentsListName = 45000,
      SelectShiftGroupsForShiftGroupAssignmentsListNumber = 45001,
      SelectShiftGroupsForShiftGroupAssignmentsListNameOfAssignedShiftSequence = 45002,

      /// <summary>
      /// Contract and staff keys for shift schedules share the 46000 block and split it at 46100.
      /// The contract keys put Number and Name at 0 and 1, as ContractsUsingWeeklyWorkSchedule does
      /// at 27000.
      /// </summary>
      ContractAssignedToShiftScheduleNumber = 46000,
      ContractAssignedToShiftScheduleName = 46001,
      ContractAssignedToShiftScheduleDescription = 46002,
      
      /// <summary>
      /// Staff keys here repeat the 28000 layout digit for digit, from StaffNumber at 0 to
      /// AssignedTo at 6. So 46100 + d names the same suffix as 28000 + d for d from 0 to 6.
      /// </summary>
      StaffAssignedToShiftScheduleStaffNumber = 46100,
      StaffAssignedToShiftScheduleStaffForename = 46101,
      StaffAssignedToShiftScheduleStaffSurname = 46102,
      StaffAssignedToShiftScheduleContractNumber = 46103,
      StaffAssignedToShiftScheduleContractName = 46104,
      StaffAssignedToShiftScheduleAssignedFrom = 46105,
      StaffAssignedToShiftScheduleAssignedTo = 46106,

      /// <summary>
      /// Custom absence workflow type keys use 47000 to 47004. The list keys for the same type sit
      /// much later, at 83000, with List in their names.
      /// </summary>
      CustomAbsenceWorkflowTypeName = 47000,
      CustomAbsenceWorkflowTypeIsDeclarationOfNumberOfHoursPossible = 47001,
      CustomAbsenceWorkflowTypeIsDeclarationOfPeriodPossible = 47002,
      CustomAbsenceWorkflowTypeIsCommentRequired = 47003,
      CustomAbsenceWorkflowTypeDefaultForAffectedDays = 47004,

      /// <summary>
      /// Keys named by the table configuration core and its distribution modules. Following the
      /// rule above, each table's keys take a new range 500 above the previous one, from 47500 on.
      /// </summary>
      VariableTimeAccountCorrections_CorrectionTimePeriod = 47500,
      VariableTimeAccountCorrections_Indicator = 47501,
      VariableTimeAccountCorrections_EntryDate = 47502,
      VariableTimeAccountCorrections_CorrectionTimeDeltaValue = 47503,
      VariableTimeAccountCorrections_RealizationTimeDeltaValue = 47504,

      /// <summary>
      /// The 48000 and 48500 blocks both hold FromValue, TimeAccountDefinitionId and TimeUnit at
      /// last digits 0, 1 and 3. Digit 2 differs (AttributValueId at 48002, RemarkId at 48502), and
      /// only the 48000 block has a Value key, at 48004.
      /// </summary>
      FixedTimeAccountCorrectionList_FromValue = 48000,
      FixedTimeAccountCorrectionList_TimeAccountDefinitionId = 48001,
      FixedTimeAccountCorrectionList_AttributValueId = 48002,
      FixedTimeAccountCorrectionList_TimeUnit = 48003,
      FixedTimeAccountCorrectionList_Value = 48004,

      HolidayTimeAccountCorrectionList_FromValue = 48500,
      HolidayTimeAccountCorrectionList_TimeAccountDefinitionId = 48501,
      HolidayTimeAccountCorrectionList_RemarkId = 48502,
      HolidayTimeAccountCorrectionList_TimeUnit = 48503,

      /// <summary>
      /// VariableTimeAccountCorrectionList_ at 49000 and FixedAccountCorrectionList_ at 49500 each
      /// fill values 0 to 4 of their blocks. The second prefix lacks the word Time, so by name it
      /// does not match FixedTimeAccountCorrectionList_ at 48000.
      /// </summary>
      VariableTimeAccountCorrectionList_BookingDateTime = 49000,
      VariableTimeAccountCorrectionList_AbsAccountReason = 49001,
      VariableTimeAccountCorrectionList_BookingUser = 49002,
      VariableTimeAccountCorrectionList_RelValueDate = 49003,
      VariableTimeAccountCorrectionList_RelTimeValue = 49004,

      FixedAccountCorrectionList_ValueDateTime = 49500,
      FixedAccountCorrectionList_TimeAccountType = 49501,
      FixedAccountCorrectionList_TimeAccountAttribut = 49502,
      FixedAccountCorrectionList_TimeUnit = 49503,
      FixedAccountCorrectionList_Amount = 49504,

      /// <summary>
      /// This block mixes names with and without List:
      /// SinglewageyearsupplementCorrectionTypeDynamic at 50004 sits next to
      /// SinglewageyearsupplementListPeriodEnd at 50003. A name search for the List form therefore
      /// misses 50004 and 50005.
      /// </summary>
      SinglewageyearsupplementListPeriodStart = 50000,
      SinglewageyearsupplementListEmployeeName = 50001,
      SinglewageyearsupplementListAssignmentNameExternal = 50002,
      SinglewageyearsupplementListPeriodEnd = 50003,
      SinglewageyearsupplementCorrectionTypeDynamic = 50004,
      SinglewageyearsupplementCorrectionTypeAbsolute = 50005,
      SinglewageyearsupplementListMarkupIncluded = 50006,

      /// <summary>
      /// The 50500 block keeps PeriodStart, EmployeeName and PeriodEnd at the same last digits (0,
      /// 1 and 3) as the 50000 block. Digit 2 is AssignmentName here and AssignmentNameExternal
      /// there.
      /// </summary>
      SinglewageoneyearoldersupplementListPeriodStart = 50500,
      SinglewageoneyearoldersupplementListEmployeeName = 50501,
      SinglewageoneyearoldersupplementListAssignmentName = 50502,
      SinglewageoneyearoldersupplementListPeriodEnd = 50503,
      SinglewageoneyearoldersupplementGrantedOvertime = 50504,

      /// <summary>
      /// HolidayListWeekday is the only member of the 51000 block. Single-member blocks such as
      /// this one, 66000, 69500, 74000 and 81000 still take up a full 500-value range.
      /// </summary>
      HolidayListWeekday = 51000,

      UserDocumentstListDescription = 51500,
      UserDocumentstListLastEditedOnClerk = 51501,
      UserDocumentstListLastEditedBy = 51502,

      /// <summary>
      /// These keys begin with the same LeaveEntitlementDefinition text as the keys at 11000, so a
      /// name match on that text returns members from both blocks. Only the following Get separates
      /// the 52000 keys by name.
      /// </summary>
      LeaveEntitlementDefinitionGetAllowPersonnelPlanningDefined = 52000,
      LeaveEntitlementDefinitionGetUnitOfCapacityDemand = 52001,
      LeaveEntitlementDefinitionGetDescription = 52002,
      LeaveEntitlementDefinitionGetShortName = 52003,
      LeaveEntitlementDefinitionGetLeaveCategoryName = 52004,

      /// <summary>
      /// LeaveInfoGet keys fill 52500 to 52511, twelve of the block's 500 values.
      /// </summary>
      LeaveInfoGetStartDate = 52500,
      LeaveInfoGetEndDate = 52501,
      LeaveInfoGetLeaveStatus = 52502,
      LeaveInfoGetDisplayFrom = 52503,
      LeaveInfoGetDisplayTo = 52504,
      LeaveInfoGetNotes = 52505,
      LeaveInfoGetHandOverNotes = 52506,
      LeaveInfoGetLeaveEntitlementDefinitionName = 52507,
      LeaveInfoGetDispositionCodeDefinitionName = 52508,
      LeaveInfoGetEmployeeGroupName = 52509,
      LeaveInfoGetBelongingLeaveRequestName = 52510,
      LeaveInfoGetResolvedStatusName = 52511,

      /// <summary>
      /// The TimeAccountList prefix reappears here after the 12000 block. Across both ranges it
      /// covers 34 members: 18 at 12000 to 12018 and 16 at 53000 to 53015.
      /// </summary>
      TimeAccountListValidityPeriod = 53000,
      TimeAccountListTimeAccountRule = 53001,
      TimeAccountListDescription = 53002,
      TimeAccountListValidity = 53003,
      TimeAccountListAccount = 53004,
      TimeAccountListUnit = 53005,
      TimeAccountListTransferBasis = 53006,
      TimeAccountListPaymentTransferMethod = 53007,
      TimeAccountListPaymentTransferTrigger = 53008,
      TimeAccountListFlextimePayoutMethod = 53009,
      TimeAccountListFlextimePayoutTrigger = 53010,
      TimeAccountListOvertimePayoutMethod = 53011,
      TimeAccountListOvertimePayoutTrigger = 53012,
      TimeAccountListPremiumPayoutMethod = 53013,
      TimeAccountListCarryoverPlan = 53014,
      TimeAccountListMaxPositiveCarryOver = 53015,

      /// <summary>
      /// From 53513 to 53519, this block repeats in order the suffixes that the TimeAccountList
      /// block has at 53000 to 53006: ValidityPeriod, TimeAccountRule, Description, Validity,
      /// Account, Unit and TransferBasis. So 53513 + d matches 53000 + d for d from 0 to 6.
      /// TransferTargetAccount at 53520 has no counterpart.
      /// </summary>
      TimeBalanceListEmployee = 53500,
      TimeBalanceListPersonnelNumber = 53501,
      TimeBalanceListAccountDate = 53502,
      TimeBalanceListPaymentOrTransferPlanAssignment = 53503,
      TimeBalanceListDetailedBalance = 53504,
      TimeBalanceListEmployeeVariousFields1 = 53505,
      TimeBalanceListEmployeeVariousFields2 = 53506,
      /// <summary>
      /// EmployeeNumberField1 to 6 occupy 53507 to 53512, so field n is 53506 + n; for example,
      /// field 4 is 53510. EmployeeVariousFields1 and 2 sit at 53505 and 53506, outside that
      /// formula.
      /// </summary>
      TimeBalanceListEmployeeNumberField1 = 53507,
      TimeBalanceListEmployeeNumberField2 = 53508,
      TimeBalanceListEmployeeNumberField3 = 53509,
      TimeBalanceListEmployeeNumberField4 = 53510,
      TimeBalanceListEmployeeNumberField5 = 53511,
      TimeBalanceListEmployeeNumberField6 = 53512,
      TimeBalanceListValidityPeriod = 53513,
      TimeBalanceListTimeAccountRule = 53514,
      TimeBalanceListDescription = 53515,
      TimeBalanceListValidity = 53516,
      TimeBalanceListAccount = 53517,
      TimeBalanceListUnit = 53518,
      TimeBalanceListTransferBasis = 53519,
      TimeBalanceListTransferTargetAccount = 53520,

      /// <summary>
      /// Name, Additionalinformation, Status and Begin carry no table prefix. C# requires enum
      /// member names to be unique, so no other table can add a member with any of these four
      /// names; a later Status key needs a prefixed name, as ScrewDriverStatus at 55002 has.
      /// </summary>
      Name = 54000,
      Additionalinformation = 54001,
      Status = 54002,
      Begin = 54003,

      /// <summary>
      /// ProgramNumber at 54502 is a different member from ScrewDriverProgramNumber at 55001, even
      /// though both names end in ProgramNumber.
      /// </summary>
      WheelDescription = 54500,
      WheelUID = 54501,
      ProgramNumber = 54502,
      PartNumber = 54503,

      ScrewDriverUID = 55000,
      ScrewDriverProgramNumber = 55001,
      ScrewDriverStatus = 55002,
      /// <summary>
      /// By value, ScrewCount at 55003 sits in the ScrewDriver block, although its name lacks the
      /// ScrewDriver prefix. Grouping by name prefix alone would not place it with its neighbours.
      /// </summary>
      ScrewCount = 55003,
      ScrewDriverDescription = 55004,

      /// <summary>
      /// This is the only member named just Date. Date keys of other tables carry prefixes, such as
      /// BookingList_Date at 61500 or WorkingDayList_Date at 72500.
      /// </summary>
      Date = 55500,
      BarcodeContent = 55501,
      CreatorShortName = 55502,

      /// <summary>
      /// RoleList keys 56000 to 56004 share no digits with the Role keys at 21000.
      /// RoleListRoleNumber takes last digit 0 here, while RoleName takes 21000 there.
      /// </summary>
      RoleListRoleNumber = 56000,
      RoleListFunctionNumber = 56001,
      RoleListFunctionName = 56002,
      RoleListRemarks = 56003,
      RoleListMNFunTeamNumber = 56004,

      /// <summary>
      /// These keys continue the Plus6TroubleBooking prefix of the 23000 block in a new range.
      /// Their numbers do not follow on from 23006.
      /// </summary>
      Plus6TroubleBookingDate = 56500,
      Plus6TroubleBookingOffshift = 56501,
      Plus6TroubleBookingStartTimeShiftDay = 56502,
      Plus6TroubleBookingStartTimeShift = 56503,
      Plus6TroubleBookingDuration = 56504,
      Plus6TroubleBookingEmployeesRequired = 56505,
      Plus6TroubleBookingEmployeesRemaining = 56506,

      /// <summary>
      /// TimeAccountEmployeeInitials at 57000 and ContractAssignmentEmployeeInitials at 57500 are
      /// different members in different blocks, each at last digit 0.
      /// </summary>
      TimeAccountEmployeeInitials = 57000,
      TimeAccountEmployeeLastName = 57001,
      TimeAccountEmployeeFirstName = 57002,
      TimeAccountRunningHours = 57003,

      ContractAssignmentEmployeeInitials = 57500,
      ContractAssignmentShiftGroup = 57501,
      ContractAssignmentRoleList = 57502,
      ContractAssignmentShiftDaySummary = 57503,
      ContractAssignmentWorkingCondition = 57504,

      /// <summary>
      /// The blocks from 58000 to 59500 put Column first in each name. They therefore differ by
      /// name from the ContractsUsingWeeklyWorkSchedule keys at 27000 and the
      /// StaffAssignedToWeeklyWorkSchedule keys at 28000, even where the rest of the name matches.
      /// </summary>
      ColumnContractsUsingWeeklyWorkScheduleStaff = 58000,
      ColumnContractsUsingWeeklyWorkScheduleContract = 58001,

      ColumnStaffAssignedToWeeklyWorkScheduleStaff = 58500,
      ColumnStaffAssignedToWeeklyWorkScheduleWorkSchedule = 58501,
      ColumnStaffAssignedToWeeklyWorkScheduleDeviatingWorkSchedule = 58502,
      ColumnStaffAssignedToWeeklyWorkScheduleWorkScheduleCounter = 58503,
      ColumnStaffAssignedToWeeklyWorkScheduleDaysOfReference = 58504,

      ColumnStaffMandatoryOvertimeWeek = 59000,
      ColumnStaffMandatoryOvertimeDepartment = 59001,
      ColumnStaffMandatoryOvertimeShiftName = 59002,
      ColumnStaffMandatoryOvertimeFrom = 59003,
      ColumnStaffMandatoryOvertimeTo = 59004,
      ColumnStaffMandatoryOvertimeMandatoryOvertime = 59005,
      ColumnStaffMandatoryOvertimeEmployee = 59006,

      ColumnStaffVisibilityStaffOwner = 59500,
      ColumnStaffVisibilityStaff = 59501,
      ColumnStaffVisibilityDepartment = 59502,

      /// <summary>
      /// The 60000 block holds two keys with the Plus7 prefix (60000 and 60004) and four without.
      /// Plus7LastFirstname at 60004 and LastFirstname at 60501 are different members.
      /// </summary>
      Plus7Time = 60000,
      CompanyShort = 60001,
      SalutationText = 60002,
      TitleForLetter = 60003,
      Plus7LastFirstname = 60004,
      PersonnelRecord = 60005,

      Time = 60500,
      LastFirstname = 60501,
      OrganisationUnitShort = 60502,
      /// <summary>
      /// InclusionList_Members_Columns_Comment is a single member despite its underscores. Its
      /// value, not its name, places it with Time, LastFirstname and OrganisationUnitShort.
      /// </summary>
      InclusionList_Members_Columns_Comment = 60503,

      /// <summary>
      /// UserList_ keys at 61000 and BookingList_ keys at 61500 put an underscore after the list
      /// name. Names with further underscores, such as
      /// BookingList_Type_ProjectTimeBlockTimeType_TimeType at 61503, are still one member each.
      /// </summary>
      UserList_No = 61000,
      UserList_Activated = 61001,
      UserList_DateOfLastActivity = 61002,
      UserList_UserColorHex = 61003,

      BookingList_Date = 61500,
      BookingList_BookedMinutes = 61501,
      BookingList_RecordedMinutes = 61502,
      BookingList_Type_ProjectTimeBlockTimeType_TimeType = 61503,
      BookingList_Customer = 61504,
      BookingList_ProjectTimeBlockBillingType_Billing = 61505,
      BookingList_TargetEAssistancePortal = 61506,
      BookingList_Comment = 61507,
      BookingList_RecorderUserName = 61508,
      BookingList_RecordingDateTime = 61509,
      BookingList_RecordingUtcDifference = 61510,

      /// <summary>
      /// BPL keys form three name groups inside one block. BPLCategory takes 62000 to 62009,
      /// BPLGuest takes 62010 to 62015, and BPLCompanyNAME and BPLTravelAgencyNAME take 62016 and
      /// 62017.
      /// </summary>
      BPLCategoryPAYPROF = 62000,
      BPLCategoryWITHTKNOWNGUESTCODE = 62001,
      BPLCategoryNONFINBILLPROF = 62002,
      BPLCategoryFINANCIALBILLPROF = 62003,
      BPLCategoryCOOPBILLPROF = 62004,
      BPLCategoryNONCOOPBILLPROF = 62005,
      BPLCategoryPRIVATINVOICEPROF = 62006,
      BPLCategoryPRIVATINVOICERECPIENTPROF = 62007,
      BPLCategoryPRIVATINVOICEEMAILRECPIENTPROF = 62008,
      BPLCategoryPRIVATINVOICERPAPERERCIPIENTPROF = 62009,
      BPLGuestNAME = 62010,
      BPLGuestFIRSTNAME = 62011,
      BPLGuestTITEL = 62012,
      BPLGuestEMAIL = 62013,
      BPLGuestPHONENUMBERWITHCOUNTRYCODE = 62014,
      BPLGuestNATIONALITY = 62015,
      BPLCompanyNAME = 62016,
      BPLTravelAgencyNAME = 62017,

      /// <summary>
      /// The 62500 block opens with two MakeBookable keys, then StartDate at 62502 and ten Booking
      /// keys from 62503 to 62512. BookingType at 62505 is a different member from
      /// TimeBookingBookingType at 2503.
      /// </summary>
      MakeBookableProjectDescription = 62500,
      MakeBookablePatientDescription = 62501,
      StartDate = 62502,
      BookingDuration = 62503,
      BookingBegin = 62504,
      BookingType = 62505,
      BookingInformation = 62506,
      BookingDescription = 62507,
      BookingIsWholeDay = 62508,
      BookingVisibility = 62509,
      BookingRemarkVisibility = 62510,
      BookingPersonMaxCount = 62511,
      BookingPersonMinCount = 62512,

      /// <summary>
      /// These keys continue the ChangeHistory prefix of the 5000 block in a new range.
      /// ChangeHistoryUserName (63002) and ChangeHistoryAuditFieldLastUserName (63001) are separate
      /// members, and ChangeHistoryChanges closes the block at 63014.
      /// </summary>
      ChangeHistoryAuditFieldLastChangeDate = 63000,
      ChangeHistoryAuditFieldLastUserName = 63001,
      ChangeHistoryUserName = 63002,
      ChangeHistoryUserRole = 63003,
      ChangeHistoryAuditFieldLastDateModified = 63004,
      ChangeHistoryAuditFieldLastClient = 63005,
      ChangeHistoryAuditFieldLastUserIP = 63006,
      ChangeHistoryAuditFieldFirstChangeDate = 63007,
      ChangeHistoryAuditFieldLastUserRole = 63008,
      ChangeHistoryAuditFieldLastDatabaseTimeZone = 63009,
      ChangeHistoryAuditFieldLastClientTimeZone = 63010,
      ChangeHistoryAuditFieldLastDateModifiedUtc = 63011,
      ChangeHistoryAuditFieldLastDateCreated = 63012,
      ChangeHistoryAuditFieldLastDateCancelled = 63013,
      ChangeHistoryChanges = 63014,

      /// <summary>
      /// ValidFrom and ValidTo have no prefix, so these two names can exist only once in the enum.
      /// Each Old designation key sits at an even value with its New key one higher: 63502 and
      /// 63503, 63504 and 63505, 63506 and 63507.
      /// </summary>
      ValidFrom = 63500,
      ValidTo = 63501,
      OldAdDesignation = 63502,
      NewAdDesignation = 63503,
      OldIdmDesignation = 63504,
      NewIdmDesignation = 63505,
      OldAdCalculationDesignation = 63506,
      NewAdCalculationDesignation = 63507,

      /// <summary>
      /// Keys 64000 to 64006 share no common prefix. AbsenceHoursFrom and AbsenceHoursTo take 0 and
      /// 1, and AbsenceMinute at 64003 is a separate key.
      /// </summary>
      AbsenceHoursFrom = 64000,
      AbsenceHoursTo = 64001,
      ReferenceNumber = 64002,
      AbsenceMinute = 64003,
      LastComment = 64004,
      AbsenceTypeNo = 64005,
      AdditionalInfoText = 64006,

      /// <summary>
      /// AbsenceCauseAdmin keys mix with plain AbsenceCause keys in this block. Keys 64502 to 64504
      /// lack Admin in their names, so they begin like the 6000 block keys but belong here by
      /// value.
      /// </summary>
      AbsenceCauseAdminDescription = 64500,
      AbsenceCauseAdminEMail = 64501,
      AbsenceCauseId = 64502,
      AbsenceCauseAccountedStatus = 64503,
      AbsenceCauseAbsenceStatus = 64504,
      AbsenceCauseAdminIsDefaultAbsenceCause = 64505,
      AbsenceCauseAdminWorkTimeIsSpecial = 64506,
      AbsenceCauseAdminSortOrder = 64507,
      AbsenceCauseAdminAccentColorBackground = 64508,
      AbsenceCauseAdminAccentColorFont = 64509,

      /// <summary>
      /// AbsenceAdmin keys 65000 to 65007 repeat AccountedStatus and AbsenceStatus at 65004 and
      /// 65005, 501 above 64503 and 64504. That distance holds only for these two pairs:
      /// Description is 64500 there and 65003 here.
      /// </summary>
      AbsenceAdminDate = 65000,
      AbsenceAdminTime = 65001,
      AbsenceAdminAbbreviation = 65002,
      AbsenceAdminDescription = 65003,
      AbsenceAdminAccountedStatus = 65004,
      AbsenceAdminAbsenceStatus = 65005,
      AbsenceAdminLastEditingDate = 65006,
      AbsenceAdminLastEditingUser = 65007,

      /// <summary>
      /// HolidayDefinitionListColumn keys begin with the same HolidayDefinition text as the keys at
      /// 7000, so a search by that text returns members of both blocks.
      /// </summary>
      HolidayDefinitionListColumnDateName = 65500,
      HolidayDefinitionListColumnTypeName = 65501,
      HolidayDefinitionListColumnCalculatedHours = 65502,
      HolidayDefinitionListColumnWeekdayName = 65503,
      HolidayDefinitionListColumnErrormessage = 65504,
      HolidayDefinitionListColumnBehindErrormessage = 65505,

      /// <summary>
      /// WorkScheduleNameAlias is the only member of the 66000 block, while HolidayNameAlias sits
      /// at 66501, between the two WeeklyContract keys at 66500 and 66502.
      /// </summary>
      WorkScheduleNameAlias = 66000,

      WeeklyContractWorkTimePerWeek = 66500,
      HolidayNameAlias = 66501,
      WeeklyContractWeeklyHoliday = 66502,

      /// <summary>
      /// These keys begin with ShiftDistributionModule rather than DistributionModule, so by name
      /// they stay apart from the 4100 block. The Assignment keys at 67003 to 67006 share this
      /// block.
      /// </summary>
      ShiftDistributionModuleName = 67000,
      ShiftDistributionModuleValidFrom = 67001,
      ShiftDistributionModuleValidTo = 67002,
      ShiftDistributionModuleAssignmentDescription = 67003,
      ShiftDistributionModuleAssignmentHolidayName = 67004,
      ShiftDistributionModuleAssignmentWorkScheduleType = 67005,
      ShiftDistributionModuleAssignmentWorkScheduleName = 67006,

      /// <summary>
      /// AccountTimeTableList at 67500 and ValueRangeAccountTimeTableList at 68000 share
      /// Abbreviation, Label and Description at last digits 0, 1 and 2. From digit 3 on they
      /// diverge.
      /// </summary>
      AccountTimeTableListAbbreviation = 67500,
      AccountTimeTableListLabel = 67501,
      AccountTimeTableListDescription = 67502,
      AccountTimeTableListPricingTime = 67503,
      AccountTimeTableListIsMainAccountTime = 67504,

      ValueRangeAccountTimeTableListAbbreviation = 68000,
      ValueRangeAccountTimeTableListLabel = 68001,
      ValueRangeAccountTimeTableListDescription = 68002,
      ValueRangeAccountTimeTableListAssumeTaskRecordingFlag = 68003,
      ValueRangeAccountTimeTableListTaskRecordingWithoutStartEndTimeOnlyDurationFlag = 68004,

      /// <summary>
      /// The break list blocks at 68500, 69000 and 69500 each start with Description at last digit
      /// 0. BreakListLength at 68501 is a single length key, while the value range block holds
      /// MinLength and MaxLength at 69001 and 69002.
      /// </summary>
      BreakListDescription = 68500,
      BreakListLength = 68501,

      ValueRangeBreakListDescription = 69000,
      ValueRangeBreakListMinLength = 69001,
      ValueRangeBreakListMaxLength = 69002,
      ValueRangeBreakListMinAccountTime = 69003,

      WorkingTimeDependingBreakListDescription = 69500,

      /// <summary>
      /// These members keep upper-case word parts after the underscore. Enum member names are
      /// case-sensitive in C# and in Enum.Parse by default, so Shift31_TIME and a member spelled
      /// Shift31_Time would be two different members.
      /// </summary>
      Shift31_SORTING_TIME = 70000,
      Shift31_TIME = 70001,
      Shift31_LONG_NAME = 70002,

      /// <summary>
      /// The 70500 block is the fullest in the enum, with 25 members from 70500 to 70524. It mixes
      /// four name prefixes, Staff_, Wptt_, Timeaccount_ and
      /// TimeaccountOvertimePermitCountForCalendarPeriod (no underscore), which only their range
      /// ties together.
      /// </summary>
      Staff_STAFF_IDENTNO = 70500,
      Staff_STAFF_NAME = 70501,
      Staff_STAFF_GROUP_NAME = 70502,
      Staff_STAFF_GROUP_VALID_FROM = 70503,
      Wptt_TIMETYPE_NAME = 70504,
      Wptt_TIMETYPE_NAME_SHORT = 70505,
      Timeaccount_Unformatted_BALANCE_FROM_PREVIOUS_DAYS = 70506,
      Timeaccount_Unformatted_CALENDAR_PERIOD_DURATION = 70507,
      Timeaccount_Unformatted_REFERENCE_DURATION = 70508,
      Timeaccount_Unformatted_DAILY_TARGET_DURATION = 70509,
      Timeaccount_Unformatted_DURATION = 70510,
      Timeaccount_Unformatted_REMAINING_BALANCE = 70511,
      Timeaccount_Unformatted_REFERENCE_TARGET_DURATION = 70512,
      Timeaccount_Unformatted_TARGET_BALANCE = 70513,
      Timeaccount_Unformatted_TRANSFER_VALUE = 70514,
      Timeaccount_PROHIBITION_DRAGGING_LIMIT_REACHED = 70515,
      Wptt_DAY_BALANCE = 70516,
      Timeaccount_TIMETYPE_LIST = 70517,
      Timeaccount_CALENDAR_PERIOD_INTERVAL_VALID = 70518,
      TimeaccountOvertimePermitCountForCalendarPeriod = 70519,
      Timeaccount_OVERTIME_CONTRACT_TIMEACCOUNTS_AVAILABLE = 70520,
      Wptt_DURATION = 70521,
      Timeaccount_HAS_INHERITED_REMAINING_OVERTIME_CONTRACT_TIMEACCOUNTS_AVAILABLE = 70522,
      Wptt_WORKED_HOURS_ACCUMULATED_CALENDAR_PERIOD = 70523,
      Timeaccount_Unformatted_ADJUSTMENT_TIMEACCOUNTS_AVAILABLE = 70524,

      /// <summary>
      /// These keys contain WorkingDayProtocol, as the 22000 block does, but only inside the name.
      /// The leading INFORMATION_ keeps them apart by prefix.
      /// </summary>
      INFORMATION_WorkingDayProtocol_WorkingDay = 71000,
      INFORMATION_WorkingDayProtocol_Errors = 71001,
      INFORMATION_WorkingDayProtocol_Warnings = 71002,
      INFORMATION_WorkingDayProtocol_NetTimeCredit = 71003,
      INFORMATION_WorkingDayProtocol_NetTimeReference = 71004,
      INFORMATION_WorkingDayProtocol_FileUploadDate = 71005,
      INFORMATION_WorkingDayProtocol_ReleaseCreditsDate = 71006,
      INFORMATION_WorkingDayProtocol_ReleaseCreditsUser = 71007,
      INFORMATION_WorkingDayProtocol_TransferCreditsDate = 71008,
      INFORMATION_WorkingDayProtocol_TransferCreditsUser = 71009,
      INFORMATION_WorkingDayProtocol_VacationTimeAccountingDate = 71010,
      INFORMATION_WorkingDayProtocol_VacationTimeAccountingUser = 71011,
      INFORMATION_WorkingDayProtocol_VacationTimeExpirationDate = 71012,

      /// <summary>
      /// These keys take the prefix of the 13000 block with an underscore added. That is why
      /// CreditedTimeOverview_TotalCreditedTime and CreditedTimeOverviewTotalTime can both be
      /// members.
      /// </summary>
      CreditedTimeOverview_SortingDate = 71500,
      CreditedTimeOverview_Date = 71501,
      CreditedTimeOverview_AccountingDistributionCauseCaption = 71502,
      CreditedTimeOverview_AccountingDistributionCauseIsVisibleFlag = 71503,
      CreditedTimeOverview_AccountingDistributionCauseName = 71504,
      CreditedTimeOverview_AccountingDistributionCauseShortName = 71505,
      CreditedTimeOverview_CalendarDayState = 71506,
      CreditedTimeOverview_TotalCreditedTime = 71507,
      CreditedTimeOverview_TotalCreditedTimePerDay = 71508,
      CreditedTimeOverview_AnyDeviation = 71509,
      CreditedTimeOverview_DeviationFromPlannedShiftTime = 71510,
      CreditedTimeOverview_CreditedOvertime = 71511,
      CreditedTimeOverview_PerformanceTime = 71512,
      CreditedTimeOverview_CreditedTimeAccountChange = 71513,
      CreditedTimeOverview_CreditedTimeAccountCarryOver = 71514,
      CreditedTimeOverview_ShiftPlanVariantKind = 71515,
      CreditedTimeOverview_PlannedShiftTime = 71516,
      CreditedTimeOverview_LegacyPeriodId = 71517,

      /// <summary>
      /// TimeAccountTrend_ at 72000 and CreditedTimeOverview_ at 71500 both open with SortingDate
      /// at last digit 0. After that their layouts differ.
      /// </summary>
      TimeAccountTrend_SortingDate = 72000,
      TimeAccountTrend_Day = 72001,
      TimeAccountTrend_DayOfWeek = 72002,
      TimeAccountTrend_WorkflowStatus = 72003,
      TimeAccountTrend_AccountingDistributionCaption = 72004,
      TimeAccountTrend_ShiftPlanVariant = 72005,
      TimeAccountTrend_PlannedShiftTime = 72006,
      TimeAccountTrend_ChangedShiftPlanQuantifier = 72007,
      TimeAccountTrend_ChangedShiftPlanIndicator = 72008,
      TimeAccountTrend_ShiftCode = 72009,
      TimeAccountTrend_ShiftName = 72010,
      TimeAccountTrend_DayQualifier = 72011,
      TimeAccountTrend_DayQualification = 72012,
      TimeAccountTrend_DeviationFromFTEAccountTime = 72013,
      TimeAccountTrend_FTEAccountEvaluationInformation = 72014,
      TimeAccountTrend_FullTimeEquivalentTimeAccountId = 72015,
      TimeAccountTrend_FullTimeEquivalentTimeAccountName = 72016,

      /// <summary>
      /// WorkingDayList_ keys put AccountingDistributionCauseCaption and
      /// AccountingDistributionCauseShortName at 72501 and 72502. In the 71500 block the same
      /// suffixes sit at 71502 and 71505.
      /// </summary>
      WorkingDayList_Date = 72500,
      WorkingDayList_AccountingDistributionCauseCaption = 72501,
      WorkingDayList_AccountingDistributionCauseShortName = 72502,
      WorkingDayList_AbsenceTimeOfAbsenceCause = 72503,

      /// <summary>
      /// Payroll system export keys open the 73000 and 73500 blocks with Sortable at last digit 0.
      /// The 74000 block holds one key, so three 500-wide ranges carry six members in total.
      /// </summary>
      PayrollSystemExportSortable = 73000,
      PayrollSystemExportName = 73001,
      PayrollSystemExportNumber = 73002,

      PayrollSystemExportExportDefinitionSortable = 73500,
      PayrollSystemExportExportDefinitionName = 73501,

      PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData = 74000,

      /// <summary>
      /// These keys number their table fields both in the name (TableField01, TableField02) and in
      /// the value (74500, 74501). Renaming a member does not change its value.
      /// </summary>
      ShiftScheduleInformation_TableField01_Identifier = 74500,
      ShiftScheduleInformation_TableField02_Scheduling = 74501,

      /// <summary>
      /// The CalendarInformation_202_NameSet_WeekHour keys are spread over two blocks. Start,
      /// End_CalendarDayKey, End, Duration and Duration_Net take 75000 to 75004, while
      /// Start_CalendarDayKey sits at 75505.
      /// </summary>
      CalendarInformation_202_NameSet_WeekHour_Start = 75000,
      CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey = 75001,
      CalendarInformation_202_NameSet_WeekHour_End = 75002,
      CalendarInformation_202_NameSet_WeekHour_Duration = 75003,
      CalendarInformation_202_NameSet_WeekHour_Duration_Net = 75004,

      CalendarInformation_204_5_Name = 75500,
      DailyShiftSchedule_204_5_Identifier_ShiftName = 75501,
      DailyShiftSchedule_204_5_Identifier_DailyShiftScheduleGroupName = 75502,
      DailyShiftSchedule_204_5_Identifier_ShiftGroupName = 75503,
      DailyShiftSchedule_204_5_Identifier_ShiftSequenceName = 75504,
      /// <summary>
      /// By name this member belongs to the CalendarInformation_202 group at 75000, but by value it
      /// sits in this block between DailyShiftSchedule_204_5 keys.
      /// DailyShiftSchedule_204_5_Identifier_Order follows it at 75506.
      /// </summary>
      CalendarInformation_202_NameSet_WeekHour_Start_CalendarDayKey = 75505,
      DailyShiftSchedule_204_5_Identifier_Order = 75506,

      /// <summary>
      /// The Dto_ part separates these keys by name from the ShiftSequenceDefinition keys at 44020.
      /// </summary>
      ShiftSequenceDefinitionDto_Location = 76000,
      ShiftSequenceDefinitionDto_ShiftGroup = 76001,
      ShiftSequenceDefinitionDto_IsActive = 76002,

      /// <summary>
      /// ShiftGroupsOfShiftSchedule_NameAlternative at 76500 and ShiftGroupDto_NameAlternative at
      /// 77000 share a suffix but are different members. The 77000 block also holds a
      /// ShiftScheduleGroupIdsDto key, so two prefixes share that range.
      /// </summary>
      ShiftGroupsOfShiftSchedule_NameAlternative = 76500,
      ShiftGroupsOfShiftSchedule_Duration = 76501,
      ShiftGroupsOfShiftSchedule_IsBreak = 76502,
      ShiftGroupsOfShiftSchedule_IsBusiness = 76503,
      ShiftGroupsOfShiftSchedule_CanHaveOverlapping = 76504,

      ShiftGroupDto_NameAlternative = 77000,
      ShiftScheduleGroupIdsDto_SelectedItemsCount = 77001,

      /// <summary>
      /// ContractsAssignedToShiftScheduleDto_ and StaffAssignedToShiftScheduleViaContractDto_ both
      /// open with Identifier at last digit 0 and both carry ValidityPeriod, at 77501 and 78003.
      /// </summary>
      ContractsAssignedToShiftScheduleDto_Identifier = 77500,
      ContractsAssignedToShiftScheduleDto_ValidityPeriod = 77501,

      StaffAssignedToShiftScheduleViaContractDto_Identifier = 78000,
      StaffAssignedToShiftScheduleViaContractDto_FullName = 78001,
      StaffAssignedToShiftScheduleViaContractDto_AdditionalShiftRelatedData = 78002,
      StaffAssignedToShiftScheduleViaContractDto_ValidityPeriod = 78003,
      /// <summary>
      /// ValidityPeriodForContract (78004) and ValidityPeriodForGroup (78005) are members separate
      /// from ValidityPeriod at 78003.
      /// </summary>
      StaffAssignedToShiftScheduleViaContractDto_ValidityPeriodForContract = 78004,
      StaffAssignedToShiftScheduleViaContractDto_ValidityPeriodForGroup = 78005,
      StaffAssignedToShiftScheduleViaContractDto_PriorityNumber = 78006,

      /// <summary>
      /// The 78500 block holds two members with different prefixes, DailyShiftScheduleGroup_Name
      /// and WorkZone_NameActive.
      /// </summary>
      DailyShiftScheduleGroup_Name = 78500,
      WorkZone_NameActive = 78501,

      /// <summary>
      /// SGrouping_ keys span three consecutive blocks, 79000, 79500 and 80000. In the 79000 block
      /// the ShortTermAbsenceList keys sit at 79000, 79005 and 79006, separated by
      /// GroupInformationList and LongTermAbsenceList keys.
      /// </summary>
      SGrouping_ShortTermAbsenceList_FirstStaffNumber = 79000,
      SGrouping_GroupInformationList_GroupInformationKey = 79001,
      SGrouping_LongTermAbsenceList_Id = 79002,
      SGrouping_LongTermAbsenceList_Name = 79003,
      SGrouping_LongTermAbsenceList_Description = 79004,
      SGrouping_ShortTermAbsenceList_ValidFromDate = 79005,
      SGrouping_ShortTermAbsenceList_ValidUntilDate = 79006,
      SGrouping_ChangeHistoryOfGroupAbsences_LastChangedAt = 79007,
      SGrouping_StaffGroupTypeWithoutHierarchyList_Name = 79008,
      SGrouping_StaffGroupTypeWithoutHierarchyList_Description = 79009,

      SGrouping_Staff_FirstStaffNumber = 79500,
      SGrouping_Staff_OtherStaffNumber = 79501,
      SGrouping_Staff_ExternalStaffNumber = 79502,

      /// <summary>
      /// SGrouping_AbsenceList_ keys fill 80000 to 80009. MinDurationInMinutes and
      /// DailyCapInMinutes name their unit, at 80008 and 80009.
      /// </summary>
      SGrouping_AbsenceList_FirstGroupInformationKey = 80000,
      SGrouping_AbsenceList_OtherGroupInformationsKeys = 80001,
      SGrouping_AbsenceList_Name = 80002,
      SGrouping_AbsenceList_Description = 80003,
      SGrouping_AbsenceList_FirstStaffNumber = 80004,
      SGrouping_AbsenceList_OtherStaffNumbers = 80005,
      SGrouping_AbsenceList_StaffName = 80006,
      SGrouping_AbsenceList_ProfileDefinitionName = 80007,
      SGrouping_AbsenceList_MinDurationInMinutes = 80008,
      SGrouping_AbsenceList_DailyCapInMinutes = 80009,

      /// <summary>
      /// Each GroupHistory key repeats GroupHistory_GroupHistoryEntries_ before its field name,
      /// from 80500 to 80513. The three ProfileDefinitionName keys close the block at 80511 to
      /// 80513.
      /// </summary>
      GroupHistory_GroupHistoryEntries_Id = 80500,
      GroupHistory_GroupHistoryEntries_ExecutionAt = 80501,
      GroupHistory_GroupHistoryEntries_GroupName = 80502,
      GroupHistory_GroupHistoryEntries_GroupDescription = 80503,
      GroupHistory_GroupHistoryEntries_Action = 80504,
      GroupHistory_GroupHistoryEntries_AuditingId = 80505,
      GroupHistory_GroupHistoryEntries_AuditingPeriod = 80506,
      GroupHistory_GroupHistoryEntries_AuditingPeriodUnit = 80507,
      GroupHistory_GroupHistoryEntries_ToleranceUp = 80508,
      GroupHistory_GroupHistoryEntries_ToleranceDown = 80509,
      GroupHistory_GroupHistoryEntries_ToleranceInPercent = 80510,
      GroupHistory_GroupHistoryEntries_DisplayStaffProfileDefinitionName = 80511,
      GroupHistory_GroupHistoryEntries_UrlaubsabbauProfileDefinitionName = 80512,
      GroupHistory_GroupHistoryEntries_MinRestDailyCapReductionProfileDefinitionName = 80513,

      /// <summary>
      /// StaffGroupType_ keys use three blocks, 81000, 81500 and 82000.
      /// StaffGroupTypeHierarchyOrder appears at both 81500 and 82000 as two members, told apart
      /// only by the middle part of the name.
      /// </summary>
      StaffGroupType_StaffGroupTypeInformation_Id = 81000,

      StaffGroupType_StaffGroupTypeWithHierarchyInformation_StaffGroupTypeHierarchyOrder = 81500,
      StaffGroupType_StaffGroupTypeWithHierarchyInformation_StaffGroupTypeParentName = 81501,

      StaffGroupType_StaffGroupTypeHierarchyInformation_StaffGroupTypeHierarchyOrder = 82000,
      StaffGroupType_StaffGroupTypeHierarchyInformation_StaffGroupTypeName = 82001,

      /// <summary>
      /// The List_ part separates these keys by name from the GroupMandatoryOvertime keys at 40000.
      /// OvertimeInMinutes at 82504 names its unit.
      /// </summary>
      GroupMandatoryOvertimeList_Date = 82500,
      GroupMandatoryOvertimeList_Status = 82501,
      GroupMandatoryOvertimeList_StaffNumber = 82502,
      GroupMandatoryOvertimeList_StaffName = 82503,
      GroupMandatoryOvertimeList_OvertimeInMinutes = 82504,
      GroupMandatoryOvertimeList_ProfileDefinitionName = 82505,
      GroupMandatoryOvertimeList_Comment = 82506,

      /// <summary>
      /// These list keys belong with the CustomAbsenceWorkflowType keys at 47000 by name, and the
      /// List part keeps the two sets of names apart.
      /// </summary>
      CustomAbsenceWorkflowTypeListDescription = 83000,
      CustomAbsenceWorkflowTypeListCreatedOn = 83001,
      CustomAbsenceWorkflowTypeListCreatedBy = 83002,
      CustomAbsenceWorkflowTypeListUsedInCustomAbsenceCount = 83003,

      /// <summary>
      /// The WorkflowOverviewList, WorkflowTasksList and WorkflowsOfCurrentUserList keys take three
      /// consecutive blocks: 83500, 84000 and 84500. SubmittedOn and WorkflowName sit at last
      /// digits 0 and 1 in the first and last of these, while the task list opens with Sequence.
      /// </summary>
      WorkflowOverviewListSubmittedOn = 83500,
      WorkflowOverviewListWorkflowName = 83501,
      WorkflowOverviewListWorkflowTypeName = 83502,
      WorkflowOverviewListWorkflowDescription = 83503,
      WorkflowOverviewListActor = 83504,

      WorkflowTasksListSequence = 84000,
      WorkflowTasksListWorkflowName = 84001,
      WorkflowTasksListWorkflowTypeName = 84002,
      WorkflowTasksListWorkflowDescription = 84003,
      WorkflowTasksListAppliesFor = 84004,
      WorkflowTasksListDeadline = 84005,
      WorkflowTasksListActor = 84006,

      WorkflowsOfCurrentUserListSubmittedOn = 84500,
      WorkflowsOfCurrentUserListWorkflowName = 84501,

      /// <summary>
      /// AbsenceListWorkflowState at 85000 is the highest value and the last member, so a new
      /// table's first key would be 85500. That is far below int.MaxValue, 2,147,483,647. The
      /// default int underlying type is already required, because 85000 exceeds the 32,767 limit of
      /// short.
      /// </summary>
      AbsenceListWorkflowState = 85000
   }
}
