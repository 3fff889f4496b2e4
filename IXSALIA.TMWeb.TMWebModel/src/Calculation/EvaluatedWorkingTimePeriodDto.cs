namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    /// <summary>
    /// Evaluation of one kind of working time period (booking time, flexitime or core time) on a
    /// working day.
    /// </summary>
    public class EvaluatedWorkingTimePeriodDto
    {
        public EvaluatedWorkingTimePeriodDto() { }

        public WorkingTimePeriodViolationDto Violations { get; set; } = new WorkingTimePeriodViolationDto();

        public WorkingTimePeriodViolationPunishmentsDto Punishments { get; set; } = new WorkingTimePeriodViolationPunishmentsDto();
    }
}
