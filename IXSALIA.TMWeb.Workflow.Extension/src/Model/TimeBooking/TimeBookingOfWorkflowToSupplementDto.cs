/*
 * Two-way mapping for one booking that a supplement workflow is to add: a timestamp and a
 * supplemented booking type.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Workflow.TimeBooking.Supplement;
using System;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking
{
    public class TimeBookingOfWorkflowToSupplementDto
    {
        public TimeBookingOfWorkflowToSupplementDto()
        {

        }
        public DateTimeOffset Timestamp { get; set; }

        public SupplementedBookingType BookingType { get; set; }

        #region constructor

        public TimeBookingOfWorkflowToSupplementDto(TimeBookingOfWorkflowToSupplementEntity entity)
        {
            ImportEntity(entity);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Copies both fields from the entity after the null guard. Nothing else is read.
        /// </summary>
        private void ImportEntity(TimeBookingOfWorkflowToSupplementEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            Timestamp = entity.Timestamp;
            BookingType = entity.BookingType;
        }
        #endregion 


        #region client methods

        /// <summary>
        /// Builds a new entity from the two fields. CreateSupplementTimeBookingsWorkflowDto calls
        /// this for each requested booking, so the created workflow entity receives fresh objects
        /// rather than references to these DTOs.
        /// </summary>
        public TimeBookingOfWorkflowToSupplementEntity ToTimeBookingOfWorkflowToSupplementEntity() => new TimeBookingOfWorkflowToSupplementEntity
        {
            Timestamp = Timestamp,
            BookingType = BookingType
        };

        #endregion
    }
}
