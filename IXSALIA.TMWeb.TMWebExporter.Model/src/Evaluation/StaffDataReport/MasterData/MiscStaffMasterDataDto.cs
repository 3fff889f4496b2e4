/*
 * Holds a staff member's occupation, qualification, optional contract type and custom master data
 * values.
 */
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public class MiscStaffMasterDataDto
    {
        public MiscStaffMasterDataDto() { }
        public System.String Occupation { get; set; }
        public System.String Qualification { get; set; }
        public System.Nullable<ContractType> ContractType { get; set; }
        /// <summary>
        /// Has no initialiser, so it stays null until set.
        /// </summary>
        public IEnumerable<CustomStaffMasterDataValueDto> CustomStaffMasterDataValues { get; set; }
    }
}
