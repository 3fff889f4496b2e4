/*
 * Maps one pending booking of a supplement workflow: its timestamp and booking type, tied to its
 * workflow through a foreign key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Workflow.TimeBooking.Supplement;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking
{
    /// <summary>
    /// A booking that is created when its supplement workflow is accepted.
    /// </summary>
    [Table("TimeBookingOfWorkflowToSupplement")]
    public class TimeBookingOfWorkflowToSupplementEntity
    {
        [Key]
        public long Id { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public SupplementedBookingType BookingType { get; set; }

        /// <summary>
        /// Non-nullable, so every row must belong to a supplement workflow.
        /// </summary>
        public long SupplementTimeBookingsWorkflowId { get; set; }

        [ForeignKey(nameof(SupplementTimeBookingsWorkflowId))]
        public virtual SupplementTimeBookingsWorkflowEntity SupplementTimeBookingsWorkflow { get; set; }
    }
}
