namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug
{
    /// <summary>
    /// Values shared by creating and editing a Dalug wage type.
    /// </summary>
    public abstract class CreateEditDalugWageTypeBaseDto
    {
        public string Name { get; set; }
        public int ExternalId { get; set; }
    }
}
