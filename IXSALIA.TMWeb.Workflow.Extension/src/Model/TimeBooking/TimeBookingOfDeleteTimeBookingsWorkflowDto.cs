/*
 * Flat snapshot of one time booking as carried inside a delete workflow, copied field by field
 * from a TMWebEntityModel.TimeBooking.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebModel;
using System;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking
{
    public class TimeBookingOfDeleteTimeBookingsWorkflowDto
    {
        #region properties

        /// <summary>
        /// Leaves every value at its default: Id and TerminalId 0, all flags false, and all three
        /// timestamps at DateTimeOffset.MinValue.
        /// </summary>
        public TimeBookingOfDeleteTimeBookingsWorkflowDto()
        {

        }
        public long Id { get; set; }

        public DateTimeOffset ClientTimestamp { get; set; }

        public DateTimeOffset ServerTimestamp { get; set; }

        public DateTimeOffset RelevantTimestamp { get; set; }

        public BookingType BookingType { get; set; }

        public BookingOriginType Origin { get; set; }

        public long TerminalId { get; set; }

        public bool IsEdited { get; set; }

        public bool IsStaffCreatorOfBooking { get; set; }

        public bool IsSupplemented { get; set; }

        #endregion

        #region constructor

        /// <summary>
        /// The parameter type is qualified as TMWebEntityModel.TimeBooking because, inside this
        /// namespace, the bare name TimeBooking resolves to the enclosing namespace segment.
        /// </summary>
        public TimeBookingOfDeleteTimeBookingsWorkflowDto(TMWebEntityModel.TimeBooking timeBookingEntity)
        {
            ImportEntity(timeBookingEntity);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Copies each property one to one after the null guard, with no conversion, so timestamps
        /// keep their offsets. A property added to the DTO must be added here as well, or it stays
        /// at its default.
        /// </summary>
        private void ImportEntity(TMWebEntityModel.TimeBooking timeBookingEntity)
        {
            CheckUtils.EnsureNotNull(timeBookingEntity);

            Id = timeBookingEntity.Id;
            ClientTimestamp = timeBookingEntity.ClientTimestamp;
            ServerTimestamp = timeBookingEntity.ServerTimestamp;
            RelevantTimestamp = timeBookingEntity.RelevantTimestamp;
            BookingType = timeBookingEntity.BookingType;
            Origin = timeBookingEntity.Origin;
            TerminalId = timeBookingEntity.TerminalId;
            IsEdited = timeBookingEntity.IsEdited;
            IsStaffCreatorOfBooking = timeBookingEntity.IsStaffCreatorOfBooking;
            IsSupplemented = timeBookingEntity.IsSupplemented;
        }
        #endregion
    }
}
