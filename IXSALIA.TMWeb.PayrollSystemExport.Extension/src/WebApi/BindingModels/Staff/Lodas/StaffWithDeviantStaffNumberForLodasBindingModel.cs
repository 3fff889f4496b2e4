/*
 * Carries a staff member's minimum data together with the Lodas deviant staff number over the Web
 * API. The base constructor copies the staff data, and this class adds only the number.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Lodas
{
    /// <summary>
    /// A staff member with its Lodas staff number.
    /// </summary>
    [DataContract]
    public class StaffWithDeviantStaffNumberForLodasBindingModel : MinimumStaffBindingModel
    {
        public StaffWithDeviantStaffNumberForLodasBindingModel()
        {
        }

        public StaffWithDeviantStaffNumberForLodasBindingModel(LodasDeviantStaffNumberDto deviantStaffNumber, StaffDto staff)
            : base(staff)
        {
            // A null deviantStaffNumber leaves the number null, so staff without a deviant number
            // still serialize, with DeviantStaffNumber empty.
            DeviantStaffNumber = deviantStaffNumber?.DeviantStaffNumber;
        }

        [DataMember(Name = nameof(DeviantStaffNumber))]
        public int? DeviantStaffNumber { get; set; }
    }
}
