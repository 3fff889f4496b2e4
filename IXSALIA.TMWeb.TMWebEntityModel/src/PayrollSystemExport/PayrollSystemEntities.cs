using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Dalug;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lexware;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lodas;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport
{
    /// <summary>
    /// One row selects the active payroll system; a null PayrollSystem (column PayrollSystem_Id)
    /// leaves the configuration without a chosen system.
    /// </summary>
    [Table("PayrollSystemConfiguration")]
    public class PayrollSystemConfigurationEntity
    {
        [Key] public long Id { get; set; }

        public PayrollSystemTypeEntity PayrollSystem { get; set; }
        /// <summary>
        /// Not the foreign key: the optional link to PayrollSystemTypeEntity is kept through
        /// PayrollSystem in column PayrollSystem_Id. Nothing reads or writes this value.
        /// </summary>
        public long? PayrollSystemEntityId { get; set; }
    }

    [Table("PayrollSystemType")]
    public class PayrollSystemTypeEntity
    {
        public long Id { get; set; }

        public PayrollSystemType PayrollSystemType { get; set; }
    }
}
