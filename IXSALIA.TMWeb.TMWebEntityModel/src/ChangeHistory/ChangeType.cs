/*
 * Kinds of change that a change-history entry can record, each with a fixed numeric value.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory
{
    public enum ChangeType
    {
        // Absence causes
        AbsenceCauseCreate              = 100,
        /// <summary>
        /// Within each block of a hundred, +0 is a create, +1 an edit and +2 a delete; for example,
        /// 501 is an edited staff group assignment.
        /// </summary>
        AbsenceCauseEdited              = 101,
        AbsenceCauseDeleted             = 102,

        // Staff absences
        StaffAbsenceCreate              = 200,
        StaffAbsenceEdited              = 201,
        StaffAbsenceDeleted             = 202,

        // Group absences
        GroupAbsenceCreate              = 300,
        GroupAbsenceEdited              = 301,
        GroupAbsenceDeleted             = 302,

        // Staff groups
        CreateStaffGroup                = 400,
        EditStaffGroup                  = 401,
        DeleteStaffGroup                = 402,

        // Staff group assignments of staff
        CreateStaffStaffGroupAssignment = 500,
        EditStaffStaffGroupAssignment   = 501,
        DeleteStaffStaffGroupAssignment = 502,

        // Time bookings
        TimeBookingIsSupplemented       = 1,
        /// <summary>
        /// Time bookings use 1 to 3, which sit below every hundred-based block and so cannot clash
        /// with them.
        /// </summary>
        TimeBookingIsEdited             = 2,
        TimeBookingIsDeleted            = 3
    }
}
