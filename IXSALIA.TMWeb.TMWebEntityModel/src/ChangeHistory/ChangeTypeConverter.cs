/*
 * Maps the change types of time bookings, absence causes and staff absences onto the one stored
 * ChangeType and back. Each subject has a pair of methods: a ConvertToChangeType overload goes
 * from the dto type to the stored type, and a ConvertTo…ChangeType method goes the other way. Each
 * pair covers the same three cases, so a value converted there and back comes out unchanged. Any
 * other value throws InvalidOperationException naming the value and both types. Change entries
 * call the reverse methods in their ToDto, so an entry whose stored type belongs to another
 * subject fails there.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory
{
    /// <summary>
    /// Converts between the stored change type and the change types of the change history dtos.
    /// A stored change type of another subject cannot be converted and throws.
    /// </summary>
    public static class ChangeTypeConverter
    {
        public static ChangeType ConvertToChangeType(TimeBookingChangeType changeType)
        {
            switch (changeType)
            {
                case TimeBookingChangeType.Supplemented:
                    return ChangeType.TimeBookingIsSupplemented;
                case TimeBookingChangeType.Edited:
                    return ChangeType.TimeBookingIsEdited;
                case TimeBookingChangeType.Deleted:
                    return ChangeType.TimeBookingIsDeleted;
                default:
                    // A value without a case here, including one cast from an integer outside the
                    // named members, throws instead of being mapped to a default.
                    throw new InvalidOperationException($"{nameof(TimeBookingChangeType)} {changeType} cannot be converted to {nameof(ChangeType)}");
            }
        }

        public static ChangeType ConvertToChangeType(AbsenceCauseChangeType changeType)
        {
            switch (changeType)
            {
                case AbsenceCauseChangeType.Create:
                    return ChangeType.AbsenceCauseCreate;
                case AbsenceCauseChangeType.Edited:
                    return ChangeType.AbsenceCauseEdited;
                case AbsenceCauseChangeType.Deleted:
                    return ChangeType.AbsenceCauseDeleted;
                default:
                    throw new InvalidOperationException($"{nameof(AbsenceCauseChangeType)} {changeType} cannot be converted to {nameof(ChangeType)}");
            }
        }

        /// <summary>
        /// The staff absence names differ between the two enums: Edit maps to StaffAbsenceEdited
        /// and Delete to StaffAbsenceDeleted.
        /// </summary>
        public static ChangeType ConvertToChangeType(StaffAbsenceChangeType changeType)
        {
            switch (changeType)
            {
                case StaffAbsenceChangeType.Create:
                    return ChangeType.StaffAbsenceCreate;
                case StaffAbsenceChangeType.Edit:
                    return ChangeType.StaffAbsenceEdited;
                case StaffAbsenceChangeType.Delete:
                    return ChangeType.StaffAbsenceDeleted;
                default:
                    throw new InvalidOperationException($"{nameof(StaffAbsenceChangeType)} {changeType} cannot be converted to {nameof(ChangeType)}");
            }
        }

        /// <summary>
        /// Only the three time booking values convert; for example, ChangeType.AbsenceCauseEdited
        /// passed here throws, since it belongs to another subject.
        /// </summary>
        public static TimeBookingChangeType ConvertToTimeBookingChangeType(ChangeType changeType)
        {
            switch (changeType)
            {
                case ChangeType.TimeBookingIsSupplemented:
                    return TimeBookingChangeType.Supplemented;
                case ChangeType.TimeBookingIsEdited:
                    return TimeBookingChangeType.Edited;
                case ChangeType.TimeBookingIsDeleted:
                    return TimeBookingChangeType.Deleted;
                default:
                    throw new InvalidOperationException($"{nameof(ChangeType)} {changeType} cannot be converted to {nameof(TimeBookingChangeType)}");
            }
        }

        /// <summary>
        /// Create maps back from AbsenceCauseCreate, so
        /// ConvertToChangeType(AbsenceCauseChangeType.Create) followed by this method returns
        /// Create again.
        /// </summary>
        public static AbsenceCauseChangeType ConvertToAbsenceCauseChangeType(ChangeType changeType)
        {
            switch (changeType)
            {
                case ChangeType.AbsenceCauseCreate:
                    return AbsenceCauseChangeType.Create;
                case ChangeType.AbsenceCauseEdited:
                    return AbsenceCauseChangeType.Edited;
                case ChangeType.AbsenceCauseDeleted:
                    return AbsenceCauseChangeType.Deleted;
                default:
                    throw new InvalidOperationException($"{nameof(ChangeType)} {changeType} cannot be converted to {nameof(AbsenceCauseChangeType)}");
            }
        }

        /// <summary>
        /// The reverse of the staff absence overload: StaffAbsenceEdited comes back as Edit and
        /// StaffAbsenceDeleted as Delete.
        /// </summary>
        public static StaffAbsenceChangeType ConvertToStaffAbsenceChangeType(ChangeType changeType)
        {
            switch (changeType)
            {
                case ChangeType.StaffAbsenceCreate:
                    return StaffAbsenceChangeType.Create;
                case ChangeType.StaffAbsenceEdited:
                    return StaffAbsenceChangeType.Edit;
                case ChangeType.StaffAbsenceDeleted:
                    return StaffAbsenceChangeType.Delete;
                default:
                    // The message names the rejected value, so the exception shows which stored
                    // type reached the wrong converter.
                    throw new InvalidOperationException($"{nameof(ChangeType)} {changeType} cannot be converted to {nameof(StaffAbsenceChangeType)}");
            }
        }
    }
}
