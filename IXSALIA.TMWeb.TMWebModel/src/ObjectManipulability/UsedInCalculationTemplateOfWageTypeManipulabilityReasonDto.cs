namespace IXSALIA.TMWeb.TMWebModel.ObjectManipulability
{
    /// <summary>
    /// The object is used in the calculation template of a wage type.
    /// </summary>
    public class UsedInCalculationTemplateOfWageTypeManipulabilityReasonDto : ManipulabilityReasonDto
    {
        public override ManipulabilityReasonType ManipulabilityReasonType => ManipulabilityReasonType.UsedInCalculationTemplateOfWageType;
    }
}
