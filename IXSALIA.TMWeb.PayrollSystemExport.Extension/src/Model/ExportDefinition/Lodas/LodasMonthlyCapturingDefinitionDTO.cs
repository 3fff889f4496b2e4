/*
 * Converts a Lodas monthly capturing definition entity into a transfer object. Its wage types are
 * parsed one by one through LodasWageTypeDto.Parse and kept as a list in the entity's order.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas
{
    public class LodasMonthlyCapturingDefinitionDto
    {
        public LodasMonthlyCapturingDefinitionDto()
        {
        }

        public LodasMonthlyCapturingDefinitionDto(LodasMonthlyCapturingDefinitionEntity entity)
        {
            ImportEntity(entity);
        }

        public long Id { get; set; }

        /// <summary>
        /// Has no default, so it is null on an instance built with the parameterless constructor
        /// until assigned.
        /// </summary>
        public IEnumerable<LodasWageTypeDto> WageTypes { get; set; }

        protected void ImportEntity(LodasMonthlyCapturingDefinitionEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            Id = entity.Id;
            // A null entity.WageTypes becomes an empty sequence rather than null. Otherwise ToList
            // runs Parse once for each entry, so later reads do not parse again.
            WageTypes = entity.WageTypes?
                                  .Select(wageType => LodasWageTypeDto
                                                     .Parse(wageType))
                                  .ToList()
                        ?? Enumerable.Empty<LodasWageTypeDto>();
        }
    }
}
