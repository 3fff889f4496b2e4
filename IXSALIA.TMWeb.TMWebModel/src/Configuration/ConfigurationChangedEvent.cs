/*
 * Event carrying one changed configuration key and value, together with the kind of change.
 */
namespace IXSALIA.TMWeb.TMWebModel.Configuration
{
    public class ConfigurationChangedEvent : DtoChangedEvent<ConfigurationChangeDto>
    {
        public ConfigurationChangedEvent(ChangedEventType changedEvent, ConfigurationChangeDto configurationChange)
            : base(changedEvent, configurationChange)
        {
        }
    }
}
