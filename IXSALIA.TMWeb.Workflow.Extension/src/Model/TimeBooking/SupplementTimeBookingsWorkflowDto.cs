/*
 * Read model of a supplement-time-bookings workflow, built from its entity. The base import fills
 * the shared workflow fields. ImportEntity then adds the staff id, the supplement date as an
 * Itenso Date, and the bookings to add.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow.TimeBooking.Supplement;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking
{
    public class SupplementTimeBookingsWorkflowDto : WorkflowDto
    {
        #region properties

        public SupplementTimeBookingsWorkflowDto()
        {

        }
        public long StaffId { get; set; }

        public Date SupplementDate { get; set; }

        public IEnumerable<TimeBookingOfWorkflowToSupplementDto> TimeBookings { get; set; }

        #endregion

        #region constructor

        /// <summary>
        /// Starts from the parameterless base constructor, then runs the typed import below, which
        /// in turn calls the base import.
        /// </summary>
        public SupplementTimeBookingsWorkflowDto(SupplementTimeBookingsWorkflowEntity entity)
        {
            ImportEntity(entity);
        }

        #endregion

        #region private methods

        private void ImportEntity(SupplementTimeBookingsWorkflowEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            base.ImportEntity(entity);

            StaffId = entity.StaffId;

            // Converts the entity's date with ToItensoDate, the same conversion the base import
            // uses to build Period.
            SupplementDate = entity.SupplementDate.ToItensoDate();
            IEnumerable<TimeBookingOfWorkflowToSupplementDto> timeBookings = entity.TimeBookings?.Select(timeBookingEntity => new TimeBookingOfWorkflowToSupplementDto(timeBookingEntity)).ToList();
            // A null entity collection becomes an empty sequence, so TimeBookings is never null
            // after import. The Select is materialised with ToList so each booking DTO is created
            // once, instead of again on every enumeration.
            TimeBookings = timeBookings ?? Enumerable.Empty<TimeBookingOfWorkflowToSupplementDto>();
        }
        #endregion
    }
}
