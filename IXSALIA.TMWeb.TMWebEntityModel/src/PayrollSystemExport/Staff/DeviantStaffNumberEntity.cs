/*
 * Per-system staff numbers for one staff member, stored in a row whose key is that member's key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Staff
{
    public class DeviantStaffNumberEntity
    {
        [ForeignKey(nameof(Staff))]
        public long Id { get; set; }

        public StaffManagement.Staff Staff { get; set; }

        /// <summary>
        /// Text of up to 19 characters, whereas the Dalug and Lodas numbers below are nullable
        /// integers from 1 to 99999.
        /// </summary>
        [StringLength(19)]
        public string LexwareStaffNumber { get; set; }

        [Range(1, 99999)]
        public int? DalugStaffNumber { get; set; }

        [Range(1, 99999)]
        public int? LodasStaffNumber { get; set; }
    }
}
