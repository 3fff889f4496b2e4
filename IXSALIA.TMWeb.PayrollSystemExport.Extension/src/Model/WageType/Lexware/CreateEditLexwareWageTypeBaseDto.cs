namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware
{
    /// <summary>
    /// Values shared by creating and editing a Lexware wage type.
    /// </summary>
    public abstract class CreateEditLexwareWageTypeBaseDto
    {
        public string Name { get; set; }
        public int ExternalId { get; set; }
    }
}
