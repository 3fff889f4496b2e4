using IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Contract;

namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// A contract: the work schedule (weekly work schedule or shift schedule) and the evaluation
    /// settings that apply to the staff it is assigned to.
    /// </summary>
    public class ContractDto
    {
        public ContractDto()
        {
        }

        public long ContractId { get; set; }

        public string Name { get; set; }

        public long Number { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// At most one of WeeklyWorkScheduleId and ShiftScheduleId is set.
        /// </summary>
        public long? WeeklyWorkScheduleId { get; set; }

        public long? ShiftScheduleId { get; set; }

        public bool IsHolidaySeenAsWorkingDay { get; set; }

        public CalculationBehaviourOnHolidayAsNonWorkingDayType CalculationBehaviourOnHolidayAsNonWorkingDay { get; set; }

        /// <summary>
        /// Null means plain calendar months.
        /// </summary>
        public ContractEvaluationMonthTimeRangeDefinitionDto EvaluationMonthTimeRangeDefinition { get; set; }

        public TimeAccountSettingsOfContractDto TimeAccountSettings { get; set; } = new TimeAccountSettingsOfContractDto();

        /// <summary>
        /// Null means no overtime is included.
        /// </summary>
        public IncludedOvertimeSettingsDto IncludedOvertimeSettings { get; set; }

        /// <summary>
        /// Null means booked working times are not corrected automatically.
        /// </summary>
        public AutoBookingCorrectionDto AutoBookingCorrectionSettings { get; set; }

        public PremiumRegulationSettingsDto PremiumRegulationSettings { get; set; }

        public bool WasContractAssignedAnytime { get; set; }
    }
}
