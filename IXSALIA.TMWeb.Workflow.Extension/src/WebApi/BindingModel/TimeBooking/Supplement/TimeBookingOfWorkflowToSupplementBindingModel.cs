/*
 * One booking to add in a supplement workflow. Request bodies bind it through the parameterless
 * constructor, and responses build it through the DTO constructor.
 */
using IXSALIA.TMWeb.TMWebModel.Workflow.TimeBooking.Supplement;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using System;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement
{
    public class TimeBookingOfWorkflowToSupplementBindingModel
    {
        public TimeBookingOfWorkflowToSupplementBindingModel()
        {
        }

        public TimeBookingOfWorkflowToSupplementBindingModel(TimeBookingOfWorkflowToSupplementDto dto)
        {
            Timestamp = dto.Timestamp;
            // Here and in ToDto, the booking type is cast by number between
            // SupplementedBookingTypeWebApi and SupplementedBookingType. Their members must keep
            // matching values, and an unknown number passes through unchanged.
            BookingType = (SupplementedBookingTypeWebApi)dto.BookingType;
        }

        [Required]
        public DateTimeOffset Timestamp { get; set; }

        [Required]
        public SupplementedBookingTypeWebApi BookingType { get; set; }

        public TimeBookingOfWorkflowToSupplementDto ToDto() => new TimeBookingOfWorkflowToSupplementDto
        {
            Timestamp = Timestamp,
            BookingType = (SupplementedBookingType)BookingType
        };
    }
}
