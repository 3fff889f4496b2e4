using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// Whether one booking type may be used.
    /// </summary>
    public class BookingTypeActivity
    {
        public long Id { get; set; }

        public BookingType BookingType { get; set; }

        public bool IsActive { get; set; }

        public virtual BookingTypeConfiguration BookingTypeConfiguration { get; set; }
    }
}
