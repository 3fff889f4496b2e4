/*
 * Monthly capturing part of a Dalug export definition, sharing that definition's key and listing
 * the Dalug wage types it captures.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Dalug
{
    public class DalugMonthlyCapturingDefinitionEntity
    {
        /// <summary>
        /// Starts WageTypes as an empty list, so wage types can be added before anything is loaded.
        /// </summary>
        public DalugMonthlyCapturingDefinitionEntity() => WageTypes = new List<DalugWageTypeEntity>();
        /// <summary>
        /// The primary key is also the foreign key to ExportDefinition, which makes the link
        /// one-to-one.
        /// </summary>
        [ForeignKey(nameof(ExportDefinition))] public long Id { get; set; }

        public virtual DalugExportDefinitionEntity ExportDefinition { get; set; }

        public virtual IList<DalugWageTypeEntity> WageTypes { get; set; }
    }
}
