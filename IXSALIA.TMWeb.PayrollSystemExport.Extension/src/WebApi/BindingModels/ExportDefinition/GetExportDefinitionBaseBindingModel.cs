/*
 * Base view holding the Id, Number and Description of an export definition, filled through the
 * protected constructor that the payroll-specific subclasses call.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition
{
    /// <summary>
    /// Id, number and description of an export definition.
    /// </summary>
    [DataContract]
    public class GetExportDefinitionBaseBindingModel
    {
        public GetExportDefinitionBaseBindingModel()
        {
        }

        /// <summary>
        /// id comes as its own argument because each subclass reads it from its own DTO type. A
        /// null DTO returns early, leaving Id 0, Number 0 and Description null.
        /// </summary>
        protected GetExportDefinitionBaseBindingModel(long id, ExportDefinitionBaseDto exportDefinition)
        {
            if (exportDefinition == null)
            {
                return;
            }

            Id = id;
            Number = exportDefinition.Number;
            Description = exportDefinition.Description;
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(Number))]
        public int Number { get; set; }

        [DataMember(Name = nameof(Description))]
        public string Description { get; set; }
    }
}
