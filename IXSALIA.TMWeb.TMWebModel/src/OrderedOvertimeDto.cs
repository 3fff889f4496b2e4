/*
 * Data class with only a parameterless constructor; it declares no properties.
 */
using IXSALIA.Library;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebModel {
    public class OrderedOvertimeDto {
        public OrderedOvertimeDto() {
        }
    }
}
