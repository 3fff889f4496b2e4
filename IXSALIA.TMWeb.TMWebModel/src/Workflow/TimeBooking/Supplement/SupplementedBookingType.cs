namespace IXSALIA.TMWeb.TMWebModel.Workflow.TimeBooking.Supplement
{
    /// <summary>
    /// Defines the valid types of a supplemented time booking.
    /// </summary>
    public enum SupplementedBookingType
    {
        /// <summary>
        /// Only come and go can be supplemented through a workflow.
        /// </summary>
        Come = 1,
        Go = 2,
    }
}
