/*
 * Describes a requested access by its kind and an optional id; the constructor's id defaults to
 * null, so it can be left out when no specific id applies.
 */
using IXSALIA.TMWeb.TMWebModel.User.UserRight;

namespace IXSALIA.TMWeb.TMWebModel.User.Role.Assignment {
    public class AccessToResourceRequestedDto {
        public AccessToResourceRequestedDto(AccessToResourceRequestedType accessToRessourceRequestedType, long? id = default) {
            AccessToResourceRequestedType = accessToRessourceRequestedType;
            Id = id;
        }

        public AccessToResourceRequestedType AccessToResourceRequestedType { get; set; }

        public long? Id { get; set; }
    }
}
