/*
 * Holds the evaluation result and validity of one month together with its definition, and derives
 * validity checks from the validity type.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Month
{
	public class EvaluatedMonthDto
	{
		/// <summary>
		/// Leaves Definition null, because only the other constructor can set it.
		/// </summary>
		public EvaluatedMonthDto()
		{}

		public EvaluatedMonthDto(MonthDefinitionDto monthDefinition)
		{
			CheckUtils.EnsureNotNull(monthDefinition);

			this.Definition = monthDefinition;
		}

		public MonthDefinitionDto Definition { get; }

		public EvaluatedMonthResultDto Evaluation { get; set; }

		public WorkingDayValidityType Validity { get; set; }

		public bool IsValid
		{
			get { return this.Validity == WorkingDayValidityType.Valid; }
		}

		public bool IsValidOrUnassignedContract
		{
			get
			{
				// Only Valid and ContractIsNotAvailable count; the listed reasons and any other
				// value return false.
				switch (this.Validity)
				{
					case WorkingDayValidityType.Valid:
					case WorkingDayValidityType.ContractIsNotAvailable:
						return true;
					case WorkingDayValidityType.WorkScheduleForContractIsNotAvailable:
						return false;
					case WorkingDayValidityType.NoAssignedShiftGroupForShiftSchedule:
						return false;
					case WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule:
						return false;
					case WorkingDayValidityType.NoShiftWorker:
						return false;
				}

				return false;
			}
		}
    }
}
