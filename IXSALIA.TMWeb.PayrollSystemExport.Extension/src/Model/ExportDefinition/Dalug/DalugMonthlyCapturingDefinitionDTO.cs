/*
 * Turns a stored Dalug monthly capturing entity into a DTO that holds the entity's id and its wage
 * types. Each wage type goes through DalugWageTypeDto.Parse. The parameterless constructor leaves
 * WageTypes empty rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug
{
    /// <summary>
    /// Wage types captured monthly for one Dalug definition.
    /// </summary>
    public class DalugMonthlyCapturingDefinitionDto
    {
        public DalugMonthlyCapturingDefinitionDto()
        {
        }

        public DalugMonthlyCapturingDefinitionDto(DalugMonthlyCapturingDefinitionEntity entity)
        {
            ImportEntity(entity);
        }

        public long Id { get; set; }

        /// <summary>
        /// Starts as an empty sequence, so callers can enumerate a DTO built without an entity and
        /// need no null check.
        /// </summary>
        public IEnumerable<DalugWageTypeDto> WageTypes { get; set; } = Enumerable.Empty<DalugWageTypeDto>();

        protected void ImportEntity(DalugMonthlyCapturingDefinitionEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            Id = entity.Id;
            // ToList runs the mapping at once, so the DTO keeps no lazy query over the entity's
            // collection.
            WageTypes = entity.WageTypes
                              .Select(w => DalugWageTypeDto.Parse(w))
                              .ToList();
        }
    }
}
