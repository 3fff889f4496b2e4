/*
 * Base for the per-system export definitions, with Id declared abstract so each subclass marks it
 * as key; Number must be at least 1 and Description stays within 250 characters.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition
{
    public abstract class ExportDefinitionEntity
    {
        public abstract long Id { get; set; }

        [Range(1, int.MaxValue)] public int Number { get; set; }

        [StringLength(250)] public string Description { get; set; }

        /// <summary>
        /// Links to contracts through a separate join entity rather than a direct collection.
        /// </summary>
        public virtual IList<ContractExportDefinitionsEntity> ContractExportDefinitionsEntities { get; set; }
    }
}
