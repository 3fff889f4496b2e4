/*
 * Maps a stored Dalug wage type entity to a flat DTO with its id, name, kind, external id and a
 * flag for a defined calculation. Parse builds the DTO through the protected ImportEntity.
 * DetailedDalugWageTypeDto also calls ImportEntity from its own constructor before it sets its
 * extra flag.
 */
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug
{
    /// <summary>
    /// A Dalug wage type.
    /// </summary>
    public class DalugWageTypeDto
    {
        public DalugWageTypeDto()
        {
        }

        public long Id { get; set; }
        public string Name { get; set; }
        public WageTypeKind Kind { get; set; }
        public int ExternalId { get; set; }

        /// <summary>
        /// True when the wage type has a calculation template with at least one component.
        /// </summary>
        public bool IsCalculationDefined { get; set; }

        public static DalugWageTypeDto Parse(DalugWageTypeEntity entity)
        {
            var dto = new DalugWageTypeDto();
            dto.ImportEntity(entity);
            return dto;
        }

        protected void ImportEntity(DalugWageTypeEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            Id = entity.Id;
            Name = entity.Name;
            Kind = entity.Kind;
            ExternalId = entity.ExternalId;
            // The == true turns the null from a missing template or component collection into
            // false. An entity loaded without its template therefore reads as having no
            // calculation.
            IsCalculationDefined = entity.CalculationTemplate?.CalculationComponents?.Any() == true;
        }
    }
}
