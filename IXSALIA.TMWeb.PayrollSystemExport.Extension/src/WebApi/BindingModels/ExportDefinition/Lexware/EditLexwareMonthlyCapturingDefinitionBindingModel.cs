/*
 * Incoming list of wage type ids for a Lexware monthly capturing definition, converted into the
 * model DTO by ToDto.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lexware
{
    /// <summary>
    /// The wage types, by id, a Lexware export definition shall capture monthly.
    /// </summary>
    [DataContract]
    public class EditLexwareMonthlyCapturingDefinitionBindingModel
    {
        [DataMember(Name = nameof(WageTypeIds))]
        public IEnumerable<long> WageTypeIds { get; set; }

        public EditLexwareMonthlyCapturingDefinitionDto ToDto()
        {
            // A null WageTypeIds becomes an empty list. Otherwise ToList copies the ids in order
            // without removing duplicates, for example [2, 8, 2] stays [2, 8, 2].
            return new EditLexwareMonthlyCapturingDefinitionDto
            {
                WageTypeIds = WageTypeIds?.ToList() ?? new List<long>()
            };
        }
    }
}
