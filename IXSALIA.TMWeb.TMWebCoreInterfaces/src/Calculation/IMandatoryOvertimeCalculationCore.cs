/*
 * Calculates mandatory overtime. Definitions are calculated for a validity period, a whole
 * evaluation comes from one calculation base, and credited working times on non-working days are
 * derived from booked working times and the calculated definitions.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// CalculateMandatoryOvertimeDefinitions returns the type the non-working-day method takes.
    /// That method's ITimeFrameEnumeration result fits the second parameter of
    /// CalculateBookedWorkingTimesWithoutNonMandatoryOvertimeReduction, which reduces it and the
    /// booked working times to one TimeSpan.
    /// </summary>
    public interface IMandatoryOvertimeCalculationCore
    {
        // ----------------------------------------------------------------------
        public IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> CalculateMandatoryOvertimeDefinitions(IEnumerable<CalculationMandatoryOvertimeDto> mandatoryOvertimes, ITimeFrame validityTimePeriod);

        // ----------------------------------------------------------------------
        public MandatoryOvertimeEvaluationDto CalculateMandatoryOvertime(MandatoryOvertimeCalculationBaseDto calculationBase);

        // ----------------------------------------------------------------------
        public ITimeFrameEnumeration CalculateCreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay(ITimeFrameEnumeration bookedWorkingTimes, IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> calculatedMandatoryOvertimeDefinitions, bool isMandatoryOvertimeUsedOnNonWorkingDay);

        // ----------------------------------------------------------------------
        public TimeSpan CalculateBookedWorkingTimesWithoutNonMandatoryOvertimeReduction(ITimeFrameEnumeration bookedWorkingTimes, ITimeFrameEnumeration creditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay);
    }
}
