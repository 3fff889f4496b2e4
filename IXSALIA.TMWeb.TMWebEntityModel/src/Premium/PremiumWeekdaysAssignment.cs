/*
 * Holds seven weekday flags of a premium configuration, copied one to one from and to the dto. As
 * a complex type it has no table or key and lives in the columns of the configuration that owns
 * it.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Premium;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium
{
    /// <summary>
    /// The weekdays a premium configuration applies on, stored as columns of the configuration.
    /// </summary>
    [ComplexType]
    public class PremiumWeekdaysAssignment
    {
        /// <summary>
        /// All flags start false.
        /// </summary>
        public PremiumWeekdaysAssignment()
        {
        }

        public PremiumWeekdaysAssignment(PremiumWeekdaysAssignmentDto dto)
        {
            // A null dto leaves every flag false, and the premium then applies on no weekday. The
            // configuration constructors pass the dto's assignment here without checking it.
            if (dto == null)
            {
                return;
            }

            IsAssignedOnMonday = dto.IsAssignedOnMonday;
            IsAssignedOnTuesday = dto.IsAssignedOnTuesday;
            IsAssignedOnWednesday = dto.IsAssignedOnWednesday;
            IsAssignedOnThursday = dto.IsAssignedOnThursday;
            IsAssignedOnFriday = dto.IsAssignedOnFriday;
            IsAssignedOnSaturday = dto.IsAssignedOnSaturday;
            IsAssignedOnSunday = dto.IsAssignedOnSunday;
        }

        public bool IsAssignedOnMonday { get; set; }

        public bool IsAssignedOnTuesday { get; set; }

        public bool IsAssignedOnWednesday { get; set; }

        public bool IsAssignedOnThursday { get; set; }

        public bool IsAssignedOnFriday { get; set; }

        public bool IsAssignedOnSaturday { get; set; }

        public bool IsAssignedOnSunday { get; set; }

        /// <summary>
        /// Returns a new dto with all seven flags, so a round trip changes nothing.
        /// </summary>
        public PremiumWeekdaysAssignmentDto ToDto()
        {
            return new PremiumWeekdaysAssignmentDto
            {
                IsAssignedOnMonday = IsAssignedOnMonday,
                IsAssignedOnTuesday = IsAssignedOnTuesday,
                IsAssignedOnWednesday = IsAssignedOnWednesday,
                IsAssignedOnThursday = IsAssignedOnThursday,
                IsAssignedOnFriday = IsAssignedOnFriday,
                IsAssignedOnSaturday = IsAssignedOnSaturday,
                IsAssignedOnSunday = IsAssignedOnSunday
            };
        }
    }
}
