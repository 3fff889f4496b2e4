/*
 * Carries whether one staff member is valid for an export and the reasons if not, converting the
 * model validity into WebApi enum values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Result;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Preview
{
    [DataContract]
    public class ValidityOfStaffOfExportPreviewBindingModel
    {
        /// <summary>
        /// Leaves IsValid false and InvalidityReasons null.
        /// </summary>
        public ValidityOfStaffOfExportPreviewBindingModel()
        {
        }

        /// <summary>
        /// The WebApi reasons carry the values of the model reasons.
        /// </summary>
        public ValidityOfStaffOfExportPreviewBindingModel(ValidityOfStaffOfExportDto validity)
        {
            // validity must not be null, because it is read without a null check.
            IsValid = validity.IsValid;
            // The cast keeps each reason's numeric value, so both enums must keep matching values.
            // A null list becomes an empty sequence, and ToList takes a snapshot of the reasons.
            InvalidityReasons = validity.InvalidityReasons?.Select(reason => (InvalidStaffOfExportReasonTypeWebApi)reason).ToList()
                                ?? Enumerable.Empty<InvalidStaffOfExportReasonTypeWebApi>();
        }

        [DataMember(Name = nameof(IsValid))]
        public bool IsValid { get; set; }

        [DataMember(Name = nameof(InvalidityReasons))]
        public IEnumerable<InvalidStaffOfExportReasonTypeWebApi> InvalidityReasons { get; set; }
    }
}
