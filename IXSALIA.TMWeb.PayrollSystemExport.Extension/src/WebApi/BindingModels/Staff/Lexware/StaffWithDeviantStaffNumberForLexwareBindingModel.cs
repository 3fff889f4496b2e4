/*
 * Outgoing staff view that adds the Lexware deviant staff number as a string to the minimal staff
 * data taken from the StaffDto by the base constructor.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Lexware
{
    /// <summary>
    /// A staff member with its Lexware staff number.
    /// </summary>
    [DataContract]
    public class StaffWithDeviantStaffNumberForLexwareBindingModel : MinimumStaffBindingModel
    {
        public StaffWithDeviantStaffNumberForLexwareBindingModel()
        {
        }

        public StaffWithDeviantStaffNumberForLexwareBindingModel(LexwareDeviantStaffNumberDto deviantStaffNumber, StaffDto staff)
            : base(staff)
        {
            // When no number DTO is given, DeviantStaffNumber stays null and is serialized as
            // null.
            DeviantStaffNumber = deviantStaffNumber?.DeviantStaffNumber;
        }

        [DataMember(Name = nameof(DeviantStaffNumber))]
        public string DeviantStaffNumber { get; set; }
    }
}
