namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection
{
    /// <inheritdoc />
    public class FixedTimeAccountCorrectionChangedEvent : DtoChangedEvent<FixedTimeAccountCorrectionDto>
    {
        /// <inheritdoc />
        public FixedTimeAccountCorrectionChangedEvent(
            ChangedEventType changedEvent,
            FixedTimeAccountCorrectionDto fixedTimeAccountCorrection)
            : base(changedEvent, fixedTimeAccountCorrection)
        {
        }

        /// <inheritdoc />
        public FixedTimeAccountCorrectionChangedEvent(
            FixedTimeAccountCorrectionDto fixedTimeAccountCorrection,
            FixedTimeAccountCorrectionDto editedFixedTimeAccountCorrection)
            : base(fixedTimeAccountCorrection, editedFixedTimeAccountCorrection)
        {
        }
    }
}
