/*
 * Holds one widget configuration entry: a string Id paired with an untyped object Value.
 */
namespace IXSALIA.TMWeb.TMWebModel.Dashboard {
    /// <summary>
    /// Widget configuration DTO
    /// </summary>
    public class WidgetConfigurationDto {
        public WidgetConfigurationDto() {
        }

        public string Id { get; set; }

        public object Value { get; set; }
    }
}
