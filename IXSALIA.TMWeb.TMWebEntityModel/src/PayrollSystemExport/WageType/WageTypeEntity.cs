/*
 * Base for the per-system wage types, holding a kind from the shared model enum and a name of up
 * to 250 characters; each subclass marks Id as key.
 */
using System.ComponentModel.DataAnnotations;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType
{
    public abstract class WageTypeEntity
    {
        public abstract long Id { get; set; }

        public WageTypeKind Kind { get; set; }

        [StringLength(250)] public string Name { get; set; }
    }
}
