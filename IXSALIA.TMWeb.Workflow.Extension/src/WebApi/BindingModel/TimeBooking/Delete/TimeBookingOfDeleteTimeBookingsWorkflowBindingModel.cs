/*
 * Response view of one booking inside a delete workflow, copied field by field from its DTO. It
 * has no parameterless constructor and no ToDto, so it only turns DTOs into responses.
 */
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using System;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete
{
    public class TimeBookingOfDeleteTimeBookingsWorkflowBindingModel
    {
        public TimeBookingOfDeleteTimeBookingsWorkflowBindingModel(TimeBookingOfDeleteTimeBookingsWorkflowDto dto)
        {
            // dto is read without a null check, so a null dto raises NullReferenceException.
            Id = dto.Id;
            ClientTimestamp = dto.ClientTimestamp;
            RelevantTimestamp = dto.RelevantTimestamp;
            // BookingType and Origin keep their model enums instead of WebApi enums, so they reach
            // the client as the model defines them.
            BookingType = dto.BookingType;
            Origin = dto.Origin;
            TerminalId = dto.TerminalId;
            IsEdited = dto.IsEdited;
            IsStaffCreatorOfBooking = dto.IsStaffCreatorOfBooking;
            IsSupplemented = dto.IsSupplemented;
        }

        public long Id { get; set; }

        public DateTimeOffset ClientTimestamp { get; set; }

        public DateTimeOffset RelevantTimestamp { get; set; }

        public BookingType BookingType { get; set; }

        public BookingOriginType Origin { get; set; }

        public long TerminalId { get; set; }

        public bool IsEdited { get; set; }

        public bool IsStaffCreatorOfBooking { get; set; }

        public bool IsSupplemented { get; set; }
    }
}
