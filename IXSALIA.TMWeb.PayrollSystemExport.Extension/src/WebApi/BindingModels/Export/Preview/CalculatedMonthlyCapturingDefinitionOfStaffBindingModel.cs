using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Preview
{
    /// <summary>
    /// The values of the wage types of a staff member, by wage type id.
    /// </summary>
    [DataContract]
    public class CalculatedMonthlyCapturingDefinitionOfStaffBindingModel
    {
        [DataMember(Name = nameof(TimeSpanWageTypeEvaluation))]
        public IEnumerable<GetKeyValuePairBindingModel<long, TimeSpan>> TimeSpanWageTypeEvaluation { get; set; }

        [DataMember(Name = nameof(DayWageTypeEvaluation))]
        public IEnumerable<GetKeyValuePairBindingModel<long, double>> DayWageTypeEvaluation { get; set; }
    }
}
