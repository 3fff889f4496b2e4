/*
 * Incoming list of wage type ids for a Lodas monthly capturing definition, turned into the model
 * DTO by ToDto.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lodas
{
    /// <summary>
    /// The wage types, by id, a Lodas export definition shall capture monthly.
    /// </summary>
    [DataContract]
    public class EditLodasMonthlyCapturingDefinitionBindingModel
    {
        [DataMember(Name = nameof(WageTypeIds))]
        public IEnumerable<long> WageTypeIds { get; set; }

        public EditLodasMonthlyCapturingDefinitionDto ToDto()
        {
            // A missing list becomes an empty list rather than null. ToList copies the ids in
            // order, duplicates included, so [4, 4, 6] stays [4, 4, 6].
            return new EditLodasMonthlyCapturingDefinitionDto
            {
                WageTypeIds = WageTypeIds?.ToList() ?? new List<long>()
            };
        }
    }
}
