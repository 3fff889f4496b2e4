/*
 * Pairs a ChangedEventType with a VariableTimeAccountCorrectionDto, forwarding both unchanged to
 * the generic DtoChangedEvent base constructor.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection {
    public class VariableTimeAccountCorrectionChangedEvent : DtoChangedEvent<VariableTimeAccountCorrectionDto> {
        public VariableTimeAccountCorrectionChangedEvent(ChangedEventType changedEvent, VariableTimeAccountCorrectionDto variableTimeAccountCorrection)
            : base(changedEvent, variableTimeAccountCorrection) {
        }
    }
}
