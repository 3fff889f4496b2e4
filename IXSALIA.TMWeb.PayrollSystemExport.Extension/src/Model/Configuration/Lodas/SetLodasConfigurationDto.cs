namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration.Lodas
{
    /// <summary>
    /// The client and tax consultant number to store for the Lodas export.
    /// </summary>
    public class SetLodasConfigurationDto
    {
        public int ClientNumber { get; set; }
        public int TaxConsultantNumber { get; set; }
    }
}
