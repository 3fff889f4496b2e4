/*
 * Converts between the stored change types and the three group absence change types. Only the
 * three group absence values map, in either direction; staff absence, staff group and
 * staff-to-group assignment change types throw with a "cannot be converted" message, and any other
 * value throws as unsupported.
 */
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using System;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor.ChangeHistory
{
    public static class ChangeTypeConverterForStaffGroups
    {
        public static GroupAbsenceChangeType ConvertToGroupAbsenceChangeType(this ChangeType changeType)
        {
            switch (changeType)
            {
                case ChangeType.GroupAbsenceCreate:
                    return GroupAbsenceChangeType.Create;
                case ChangeType.GroupAbsenceEdited:
                    return GroupAbsenceChangeType.Edit;
                case ChangeType.GroupAbsenceDeleted:
                    return GroupAbsenceChangeType.Delete;

                // These listed kinds only get their own message; the outcome is the same
                // InvalidOperationException as the default branch.
                case ChangeType.StaffAbsenceCreate:
                case ChangeType.StaffAbsenceEdited:
                case ChangeType.StaffAbsenceDeleted:
                case ChangeType.CreateStaffGroup:
                case ChangeType.EditStaffGroup:
                case ChangeType.DeleteStaffGroup:
                case ChangeType.CreateStaffStaffGroupAssignment:
                case ChangeType.EditStaffStaffGroupAssignment:
                case ChangeType.DeleteStaffStaffGroupAssignment:
                    throw new InvalidOperationException($"ChangeType {changeType.ToString()} cannot be converted to {nameof(GroupAbsenceChangeType)}");

                default:
                    throw new InvalidOperationException($"Conversion of changeType {changeType.ToString()} to an {nameof(GroupAbsenceChangeType)} is not supported");
            }
        }

        /// <summary>
        /// Exact inverse of the mapping above for the three group absence values, so converting
        /// there and back returns the starting value; any other value, such as an undefined cast
        /// integer, throws.
        /// </summary>
        public static ChangeType ConvertToChangeType(this GroupAbsenceChangeType staffAbsenceChangeType)
        {
            switch (staffAbsenceChangeType)
            {
                case GroupAbsenceChangeType.Create:
                    return ChangeType.GroupAbsenceCreate;
                case GroupAbsenceChangeType.Edit:
                    return ChangeType.GroupAbsenceEdited;
                case GroupAbsenceChangeType.Delete:
                    return ChangeType.GroupAbsenceDeleted;
                default:
                    throw new InvalidOperationException($"{nameof(GroupAbsenceChangeType)} {staffAbsenceChangeType.ToString()} cannot be converted to {nameof(ChangeType)}");
            }
        }
    }
}
