/*
 * Monthly capturing part of a Lodas export definition, sharing that definition's key and listing
 * the Lodas wage types it captures.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lodas
{
    public class LodasMonthlyCapturingDefinitionEntity
    {
        /// <summary>
        /// The primary key is also the foreign key to ExportDefinition, which makes the link
        /// one-to-one.
        /// </summary>
        [ForeignKey(nameof(ExportDefinition))] public long Id { get; set; }

        public virtual LodasExportDefinitionEntity ExportDefinition { get; set; }

        public virtual IList<LodasWageTypeEntity> WageTypes { get; set; } = new List<LodasWageTypeEntity>();
    }
}
