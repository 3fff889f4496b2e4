/*
 * Outgoing view of the wage types that a Lexware export definition captures monthly, built from
 * the model DTO by wrapping each wage type in GetLexwareWageTypeBindingModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lexware
{
    [DataContract]
    public class LexwareMonthlyCapturingDefinitionBindingModel
    {
        public LexwareMonthlyCapturingDefinitionBindingModel()
        {
        }

        /// <summary>
        /// Requires a non-null DTO because Id is read without a check;
        /// DetailedLexwareExportDefinitionBindingModel only calls this after checking for null.
        /// </summary>
        public LexwareMonthlyCapturingDefinitionBindingModel(LexwareMonthlyCapturingDefinitionDto monthlyCapturingDefinition)
        {
            Id = monthlyCapturingDefinition.Id;
            // A null wage type list gives an empty sequence, so WageTypes is never null once this
            // constructor has run.
            WageTypes = monthlyCapturingDefinition.WageTypes?.Select(wageType => new GetLexwareWageTypeBindingModel(wageType)).ToList()
                        ?? Enumerable.Empty<GetLexwareWageTypeBindingModel>();
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(WageTypes))]
        public IEnumerable<GetLexwareWageTypeBindingModel> WageTypes { get; set; }
    }
}
