using IXSALIA.TMWeb.TMWebException.General;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.ObjectManipulability
{
    /// <summary>
    /// Whether an object may be edited or removed: it may be as long as there is no reason
    /// against it. Warnings do not prevent the manipulation.
    /// </summary>
    public class ObjectManipulabilityDto
    {
        private readonly List<ManipulabilityReasonDto> reasons = new List<ManipulabilityReasonDto>();
        private readonly List<ManipulabilityWarningType> warnings = new List<ManipulabilityWarningType>();

        public IEnumerable<ManipulabilityReasonDto> Reasons => reasons;

        public IEnumerable<ManipulabilityWarningType> Warnings => warnings;

        public bool IsManipulable => !reasons.Any();

        public bool IsNotManipulableBecauseOfClosedTimeAccount =>
            reasons.Any(reason => reason.ManipulabilityReasonType == ManipulabilityReasonType.TimeAccountOfStaffIsClosed);

        public void AddReason(ManipulabilityReasonDto reason)
        {
            reasons.Add(reason);
        }

        /// <summary>
        /// A warning is kept once, however often it is added.
        /// </summary>
        public void AddWarning(ManipulabilityWarningType warning)
        {
            if (!warnings.Contains(warning))
            {
                warnings.Add(warning);
            }
        }

        /// <summary>
        /// Adds the reasons and warnings of another manipulability.
        /// </summary>
        public void Import(ObjectManipulabilityDto objectManipulability)
        {
            reasons.AddRange(objectManipulability.reasons);
            foreach (ManipulabilityWarningType warning in objectManipulability.warnings)
            {
                AddWarning(warning);
            }
        }

        /// <summary>
        /// Throws the exception that belongs to the first reason, if there is any.
        /// </summary>
        public void ThrowIfNotManipulable()
        {
            ManipulabilityReasonDto reason = reasons.FirstOrDefault();
            switch (reason)
            {
                case null:
                    return;
                case TimeAccountOfStaffIsClosedManipulabilityReasonDto closedTimeAccount when closedTimeAccount.Staff != null:
                    throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException(closedTimeAccount.ClosingDate, closedTimeAccount.Staff.Forename,
                        closedTimeAccount.Staff.Surname, closedTimeAccount.Staff.StaffNumber);
                case TimeAccountOfStaffIsClosedManipulabilityReasonDto closedTimeAccount:
                    throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException(closedTimeAccount.ClosingDate);
                case AssignedToStaffManipulabilityReasonDto assignedToStaff:
                    throw new ObjectIsAssignedToStaffException(
                        $"assigned to staff {assignedToStaff.Staff?.StaffNumber} from {assignedToStaff.StartOfAssignment}");
                case UsedInCalculationTemplateOfWageTypeManipulabilityReasonDto _:
                    throw new UsedInCalculationTemplateOfWageTypeException();
                default:
                    throw new InvalidOperationException($"the object is not manipulable: {reason.ManipulabilityReasonType}");
            }
        }
    }
}
