namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement
{
    /// <summary>
    /// Supplemented booking type for the Web API binding model.
    /// </summary>
    public enum SupplementedBookingTypeWebApi
    {
        /// <summary>
        /// Come booking type.
        /// </summary>
        Come = 1,

        /// <summary>
        /// Go booking type.
        /// </summary>
        Go = 2
    }
}
