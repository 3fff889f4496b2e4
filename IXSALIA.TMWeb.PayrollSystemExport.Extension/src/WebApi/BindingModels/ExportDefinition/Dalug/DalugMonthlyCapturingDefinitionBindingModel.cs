/*
 * Outgoing view of the wage types that a Dalug export definition captures monthly, built from the
 * model DTO by wrapping each wage type in GetDalugWageTypeBindingModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Dalug
{
    [DataContract]
    public class DalugMonthlyCapturingDefinitionBindingModel
    {
        public DalugMonthlyCapturingDefinitionBindingModel()
        {
        }

        /// <summary>
        /// The DTO must not be null because Id is read directly;
        /// DetailedDalugExportDefinitionBindingModel calls this only after a null check.
        /// </summary>
        public DalugMonthlyCapturingDefinitionBindingModel(DalugMonthlyCapturingDefinitionDto monthlyCapturingDefinition)
        {
            Id = monthlyCapturingDefinition.Id;
            // A null wage type list yields an empty sequence, so WageTypes is never null after
            // this constructor.
            WageTypes = monthlyCapturingDefinition.WageTypes?.Select(wageType => new GetDalugWageTypeBindingModel(wageType)).ToList()
                        ?? Enumerable.Empty<GetDalugWageTypeBindingModel>();
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(WageTypes))]
        public IEnumerable<GetDalugWageTypeBindingModel> WageTypes { get; set; }
    }
}
