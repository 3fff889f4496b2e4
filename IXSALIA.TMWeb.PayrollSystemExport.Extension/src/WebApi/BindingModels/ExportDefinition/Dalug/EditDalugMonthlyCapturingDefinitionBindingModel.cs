/*
 * Incoming list of wage type ids for a Dalug monthly capturing definition, turned into the model
 * DTO by ToDto.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Dalug
{
    /// <summary>
    /// The wage types, by id, a Dalug export definition shall capture monthly.
    /// </summary>
    [DataContract]
    public class EditDalugMonthlyCapturingDefinitionBindingModel
    {
        [DataMember(Name = nameof(WageTypeIds))]
        public IEnumerable<long> WageTypeIds { get; set; }

        public EditDalugMonthlyCapturingDefinitionDto ToDto()
        {
            // A missing list becomes an empty list, not null. ToList copies the ids in order with
            // duplicates kept, so [5, 5, 9] stays [5, 5, 9].
            return new EditDalugMonthlyCapturingDefinitionDto
            {
                WageTypeIds = WageTypeIds?.ToList() ?? new List<long>()
            };
        }
    }
}
