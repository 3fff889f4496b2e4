using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Dalug;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lodas;

namespace IXSALIA.TMWeb.TMWebEntityModel.Contract
{
    /// <summary>
    /// The export definition a contract uses for each payroll system; the contract's key is the key
    /// of the row. A missing definition means the contract has none for that system.
    /// </summary>
    public class ContractExportDefinitionsEntity
    {
        [Key]
        [ForeignKey(nameof(Contract))]
        public long Id { get; set; }

        public virtual Contract Contract { get; set; }

        public long? DalugExportDefinitionId { get; set; }

        public virtual DalugExportDefinitionEntity DalugExportDefinition { get; set; }

        public long? LexwareExportDefinitionId { get; set; }

        public virtual LexwareExportDefinitionEntity LexwareExportDefinition { get; set; }

        public long? LodasExportDefinitionId { get; set; }

        public virtual LodasExportDefinitionEntity LodasExportDefinition { get; set; }

        /// <summary>
        /// Takes the definitions of another contract; the contract of this row stays.
        /// </summary>
        public void CopyExportDefinitionIds(ContractExportDefinitionsEntity other)
        {
            DalugExportDefinitionId = other.DalugExportDefinitionId;
            LexwareExportDefinitionId = other.LexwareExportDefinitionId;
            LodasExportDefinitionId = other.LodasExportDefinitionId;
        }
    }
}
