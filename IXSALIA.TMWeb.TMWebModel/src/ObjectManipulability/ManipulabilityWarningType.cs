/*
 * Manipulability warnings; only AssignedToStaff, with value 1, exists.
 */
namespace IXSALIA.TMWeb.TMWebModel.ObjectManipulability
{
    public enum ManipulabilityWarningType
    {
        AssignedToStaff = 1
    }
}
