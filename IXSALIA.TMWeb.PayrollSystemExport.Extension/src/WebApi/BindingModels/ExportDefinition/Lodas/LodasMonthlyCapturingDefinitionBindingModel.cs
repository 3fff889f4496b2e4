/*
 * Outgoing view of the wage types that a Lodas export definition captures monthly, built from the
 * model DTO by wrapping each wage type in GetLodasWageTypeBindingModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lodas
{
    [DataContract]
    public class LodasMonthlyCapturingDefinitionBindingModel
    {
        public LodasMonthlyCapturingDefinitionBindingModel()
        {
        }

        /// <summary>
        /// The DTO must not be null because Id is read directly;
        /// DetailedLodasExportDefinitionBindingModel calls this only after a null check.
        /// </summary>
        public LodasMonthlyCapturingDefinitionBindingModel(LodasMonthlyCapturingDefinitionDto monthlyCapturingDefinition)
        {
            Id = monthlyCapturingDefinition.Id;
            // A null wage type list yields an empty sequence, so WageTypes is never null after
            // this constructor.
            WageTypes = monthlyCapturingDefinition.WageTypes?.Select(wageType => new GetLodasWageTypeBindingModel(wageType)).ToList()
                        ?? Enumerable.Empty<GetLodasWageTypeBindingModel>();
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(WageTypes))]
        public IEnumerable<GetLodasWageTypeBindingModel> WageTypes { get; set; }
    }
}
