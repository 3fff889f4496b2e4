namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas
{
    /// <summary>
    /// Values shared by creating and editing a Lodas wage type.
    /// </summary>
    public abstract class CreateEditLodasWageTypeBaseDto
    {
        public string Name { get; set; }
        public int ExternalId { get; set; }
    }
}
