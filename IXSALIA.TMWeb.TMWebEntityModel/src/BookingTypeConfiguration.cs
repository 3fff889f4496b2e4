/*
 * Holds the activity rows of a booking type configuration and turns them into a lookup from
 * booking type to whether that type is active.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// Which booking types may be used; one activity row per booking type.
    /// </summary>
    public class BookingTypeConfiguration
    {
        public BookingTypeConfiguration()
        {
            BookingTypeActivities = new List<BookingTypeActivity>();
        }

        public long Id { get; set; }

        public virtual IList<BookingTypeActivity> BookingTypeActivities { get; set; }

        public IDictionary<BookingType, bool> ToAllowedTimeBookingTypeDictionary()
        {
            // Two rows with the same booking type make ToDictionary throw; a type without a row is
            // simply missing from the result.
            return BookingTypeActivities.ToDictionary(activity => activity.BookingType, activity => activity.IsActive);
        }
    }
}
