using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking;
using System;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.ChangeHistory
{
    public static class ChangeTypeConverter
    {
        /// <summary>
        /// Maps the change type of a time booking entry to the stored ChangeType.
        /// </summary>
        public static ChangeType ConvertToChangeType(this TimeBookingChangeType timeBookingChangeType)
        {
            switch (timeBookingChangeType)
            {
                case TimeBookingChangeType.Supplemented:
                    return ChangeType.TimeBookingIsSupplemented;
                case TimeBookingChangeType.Edited:
                    return ChangeType.TimeBookingIsEdited;
                case TimeBookingChangeType.Deleted:
                    return ChangeType.TimeBookingIsDeleted;
                default:
                    throw new InvalidOperationException($"{nameof(TimeBookingChangeType)} {timeBookingChangeType.ToString()} cannot be converted to {nameof(ChangeType)}");
            }
        }

        /// <summary>
        /// Maps the change type of an absence cause entry to the stored ChangeType.
        /// </summary>
        public static ChangeType ConvertToChangeType(this AbsenceCauseChangeType absenceCauseChangeType)
        {
            switch (absenceCauseChangeType)
            {
                case AbsenceCauseChangeType.Create:
                    return ChangeType.AbsenceCauseCreate;
                case AbsenceCauseChangeType.Edited:
                    return ChangeType.AbsenceCauseEdited;
                case AbsenceCauseChangeType.Deleted:
                    return ChangeType.AbsenceCauseDeleted;
                default:
                    throw new InvalidOperationException($"{nameof(AbsenceCauseChangeType)} {absenceCauseChangeType.ToString()} cannot be converted to {nameof(ChangeType)}");
            }
        }

        /// <summary>
        /// Maps the change type of a staff absence entry to the stored ChangeType.
        /// </summary>
        public static ChangeType ConvertToChangeType(this StaffAbsenceChangeType staffAbsenceChangeType)
        {
            switch (staffAbsenceChangeType)
            {
                case StaffAbsenceChangeType.Create:
                    return ChangeType.StaffAbsenceCreate;
                case StaffAbsenceChangeType.Edit:
                    return ChangeType.StaffAbsenceEdited;
                case StaffAbsenceChangeType.Delete:
                    return ChangeType.StaffAbsenceDeleted;
                default:
                    throw new InvalidOperationException($"{nameof(StaffAbsenceChangeType)} {staffAbsenceChangeType.ToString()} cannot be converted to {nameof(ChangeType)}");
            }
        }
    }
}
