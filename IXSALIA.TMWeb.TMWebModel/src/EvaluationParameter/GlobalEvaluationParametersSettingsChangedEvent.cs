/*
 * Hands a change kind and the affected dated settings wrapper unchanged to the generic
 * changed-event base.
 */
namespace IXSALIA.TMWeb.TMWebModel.EvaluationParameter
{
    public class GlobalEvaluationParametersSettingsChangedEvent : DtoChangedEvent<GlobalEvaluationParametersSettingsDto>
    {
        public GlobalEvaluationParametersSettingsChangedEvent(ChangedEventType changedEvent, GlobalEvaluationParametersSettingsDto settings) : base(changedEvent, settings)
        {
        }
    }
}
