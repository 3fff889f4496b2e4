using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Dashboard {
    /// <summary>
    /// Widget DTO
    /// </summary>
    public class WidgetDto {
        /// <summary>
        /// WidgetDto
        /// </summary>
        public WidgetDto() {
            // Starts with an empty list so callers can add settings without a null check.
            Configuration = new List<WidgetConfigurationDto>();
        }

        /// <summary>
        /// Id of the Widget
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Type of the Widget
        /// </summary>
        public string WidgetType { get; set; }

        /// <summary>
        /// Placement column
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// Placement row
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Order position
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Configuration
        /// </summary>
        public IList<WidgetConfigurationDto> Configuration { get; set; }
    }
}
