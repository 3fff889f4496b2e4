/*
 * Reasons given for an object's manipulability, numbered 1 to 7 without gaps.
 */
namespace IXSALIA.TMWeb.TMWebModel.ObjectManipulability
{
    public enum ManipulabilityReasonType
    {
        TimeAccountOfStaffIsClosed = 1,

        UsedInCalculationTemplateOfWageType = 2,

        AssignedStaff = 3,

        CustomWorkflowTypeIsAlreadyUsed = 4,

        Free = 5,

        MinimumImpact = 6,

        IsPredefined = 7
    }
}
