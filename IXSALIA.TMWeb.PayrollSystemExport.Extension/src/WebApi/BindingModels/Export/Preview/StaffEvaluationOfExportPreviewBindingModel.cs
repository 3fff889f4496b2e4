/*
 * One staff member's row in an export preview, used by the Dalug, Lodas and Lexware previews
 * alike. It holds the id and names, two staff numbers, the month definition, a list of long values
 * under ExportDefinitions, a validity, and the calculated wage type values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Preview
{
    /// <summary>
    /// A staff member in an export preview; the wage type values are null for an invalid staff member.
    /// </summary>
    [DataContract]
    public class StaffEvaluationOfExportPreviewBindingModel
    {
        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(Forename))]
        public string Forename { get; set; }

        [DataMember(Name = nameof(Surname))]
        public string Surname { get; set; }

        /// <summary>
        /// OriginalStaffNumber is a long and StaffNumberForExport is a string, so the two can
        /// differ in type as well as in value.
        /// </summary>
        [DataMember(Name = nameof(OriginalStaffNumber))]
        public long OriginalStaffNumber { get; set; }

        [DataMember(Name = nameof(StaffNumberForExport))]
        public string StaffNumberForExport { get; set; }

        [DataMember(Name = nameof(MonthDefinition))]
        public MonthDefinitionBindingModel MonthDefinition { get; set; }

        [DataMember(Name = nameof(ExportDefinitions))]
        public IEnumerable<long> ExportDefinitions { get; set; }

        /// <summary>
        /// The DTO constructor of this type never leaves InvalidityReasons null, but a
        /// default-constructed or deserialized instance may.
        /// </summary>
        [DataMember(Name = nameof(Validity))]
        public ValidityOfStaffOfExportPreviewBindingModel Validity { get; set; }

        [DataMember(Name = nameof(MonthlyCapturingDefinition))]
        public CalculatedMonthlyCapturingDefinitionOfStaffBindingModel MonthlyCapturingDefinition { get; set; }
    }
}
