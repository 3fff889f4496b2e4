namespace IXSALIA.TMWeb.TMWebModel.ObjectManipulability
{
    /// <summary>
    /// A reason why an object must not be edited or removed.
    /// </summary>
    public abstract class ManipulabilityReasonDto
    {
        public abstract ManipulabilityReasonType ManipulabilityReasonType { get; }
    }
}
