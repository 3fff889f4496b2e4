/*
 * Read model of a delete-time-bookings workflow: the shared workflow fields plus the staff id and
 * a snapshot of each booking to delete.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow.TimeBooking.Supplement;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking
{
    public class DeleteTimeBookingsWorkflowDto : WorkflowDto
    {
        #region properties
        public DeleteTimeBookingsWorkflowDto()
        {

        }
        public long StaffId { get; set; }

        public IEnumerable<TimeBookingOfDeleteTimeBookingsWorkflowDto> TimeBookings { get; set; }

        #endregion

        #region constructor

        public DeleteTimeBookingsWorkflowDto(DeleteTimeBookingsWorkflowEntity entity)
        {
            ImportEntity(entity);
        }

        #endregion

        #region private methods
        /// <summary>
        /// Runs the base import first for the common fields, then sets the staff id and the
        /// bookings.
        /// </summary>
        private void ImportEntity(DeleteTimeBookingsWorkflowEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            base.ImportEntity(entity);

            StaffId = entity.StaffId;
            // A null booking collection on the entity leaves TimeBookings null rather than empty,
            // so readers must check for null. This differs from SupplementTimeBookingsWorkflowDto,
            // which substitutes an empty sequence. ToList builds each booking DTO once.
            TimeBookings = entity.TimeBookings?.Select(timeBookingEntity => new TimeBookingOfDeleteTimeBookingsWorkflowDto(timeBookingEntity)).ToList();
        }
        #endregion
    }
}
