/*
 * Collects the input for a new supplement-time-bookings workflow and converts it to a
 * SupplementTimeBookingsWorkflowEntity on top of the shared base conversion.
 */
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking
{
    public class CreateSupplementTimeBookingsWorkflowDto : CreateWorkflowBaseDto
    {
        #region properties

        public long StaffId { get; set; }

        public Date SupplementDate { get; set; }

        public IEnumerable<TimeBookingOfWorkflowToSupplementDto> TimeBookings { get; set; }
        
        #endregion

        #region public methods

        /// <summary>
        /// SupplementDate is passed as both firstDate and lastDate, so the workflow period covers
        /// exactly one day. For example, a supplement for a single date yields FirstDate equal to
        /// LastDate.
        /// </summary>
        public SupplementTimeBookingsWorkflowEntity ToSupplementTimeBookingsWorkflowEntity(WorkflowStateType initialState)
        {
            var supplementTimeBookingsEntity = ToWorkflowEntity<SupplementTimeBookingsWorkflowEntity>(WorkflowType.SupplementTimeBookings, initialState, SupplementDate.DateTime, SupplementDate.DateTime);
            supplementTimeBookingsEntity.StaffId = StaffId;
            supplementTimeBookingsEntity.SupplementDate = SupplementDate.DateTime;
            // A null TimeBookings becomes an empty list rather than null, so the entity always
            // receives a collection. Each item is converted into a new entity object.
            supplementTimeBookingsEntity.TimeBookings = TimeBookings?.Select(timeBookingDto => timeBookingDto.ToTimeBookingOfWorkflowToSupplementEntity()).ToList() ?? new List<TimeBookingOfWorkflowToSupplementEntity>();

            return supplementTimeBookingsEntity;
        }


        #endregion
    }
}
