/*
 * Typed change event for staff absences; each constructor forwards its arguments unchanged to the
 * DtoChangedEvent base.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public class StaffAbsenceChangedEvent : DtoChangedEvent<StaffAbsenceDto>
    {
        #region Public Methods

        public StaffAbsenceChangedEvent(ChangedEventType changedEvent, StaffAbsenceDto staffAbsence)
            : base(changedEvent, staffAbsence)
        {
        }

        /// <summary>
        /// Argument order matters: current staff absence first, previous one second, handed to the
        /// base in the same order.
        /// </summary>
        public StaffAbsenceChangedEvent(StaffAbsenceDto staffAbsence, StaffAbsenceDto oldStaffAbsence)
            : base(staffAbsence, oldStaffAbsence)
        {
        }

        #endregion Public Methods
    }
}
