using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.User;

namespace IXSALIA.TMWeb.TMWebModel.Dashboard {
    /// <summary>
    /// DTO for Dashboard
    /// </summary>
    public class DashboardDto {
        /// <summary>
        /// Chains to the private constructor first, so Widgets and Structure are never null on a
        /// new dashboard.
        /// </summary>
        public DashboardDto(long ownerId) : this() {
            OwnerId = ownerId;
        }

        /// <summary>
        /// Private, so outside code must supply an owner id; it starts with an empty widget list
        /// and the default structure.
        /// </summary>
        private DashboardDto() {
            Widgets = new List<WidgetDto>();
            Structure = new DashboardStructureDto();
        }

        /// <summary>
        /// Id of a Dashboard
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Structure code
        /// </summary>
        public DashboardStructureDto Structure { get; set; }

        /// <summary>
        /// Owner id
        /// </summary>
        public long OwnerId { get; set; }

        /// <summary>
        /// Owner
        /// </summary>
        public UserDto Owner { get; set; }

        /// <summary>
        /// Widgets on Dashboard
        /// </summary>
        public IList<WidgetDto> Widgets { get; set; }
    }
}
