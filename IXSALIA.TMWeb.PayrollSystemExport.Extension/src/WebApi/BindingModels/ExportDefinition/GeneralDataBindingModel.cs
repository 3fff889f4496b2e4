using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition
{
    /// <summary>
    /// Number and description of an export definition.
    /// </summary>
    [DataContract]
    public class GeneralDataBindingModel
    {
        [DataMember(Name = nameof(Number))]
        public int Number { get; set; }

        [DataMember(Name = nameof(Description))]
        public string Description { get; set; }
    }
}
