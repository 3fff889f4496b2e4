/*
 * Incoming request that sets a staff member's Lexware staff number; ToLexwareDeviantStaffNumberDto
 * copies both fields unchanged into the model DTO.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Lexware
{
    /// <summary>
    /// Sets the Lexware staff number of a staff member; null removes it.
    /// </summary>
    [DataContract]
    public class SetDeviantStaffNumberForLexwareBindingModel
    {
        [DataMember(Name = nameof(StaffId))]
        [AccessResource(ResourceType.Staff)]
        public long StaffId { get; set; }

        /// <summary>
        /// This is a string, unlike the int? numbers of Dalug and Lodas, and it is passed on as
        /// sent, including null and empty strings.
        /// </summary>
        [DataMember(Name = nameof(DeviantStaffNumber))]
        public string DeviantStaffNumber { get; set; }

        public LexwareDeviantStaffNumberDto ToLexwareDeviantStaffNumberDto()
        {
            return new LexwareDeviantStaffNumberDto
            {
                StaffId = StaffId,
                DeviantStaffNumber = DeviantStaffNumber
            };
        }
    }
}
