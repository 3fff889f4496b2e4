/*
 * Converts a Lexware monthly capturing definition entity into a transfer object. Its wage types
 * are parsed one by one through LexwareWageTypeDto.Parse and stored as a list in the entity's
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware
{
    public class LexwareMonthlyCapturingDefinitionDto
    {
        public LexwareMonthlyCapturingDefinitionDto()
        {
        }

        public LexwareMonthlyCapturingDefinitionDto(LexwareMonthlyCapturingDefinitionEntity entity)
        {
            ImportEntity(entity);
        }

        public long Id { get; set; }

        /// <summary>
        /// Defaults to an empty sequence, so an instance built without an entity exposes no null
        /// wage types.
        /// </summary>
        public IEnumerable<LexwareWageTypeDto> WageTypes { get; set; } = Enumerable.Empty<LexwareWageTypeDto>();

        protected void ImportEntity(LexwareMonthlyCapturingDefinitionEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            Id = entity.Id;
            // ToList runs Parse once for each entry, so later reads of WageTypes do not parse
            // again.
            WageTypes = entity.WageTypes
                              .Select(w => LexwareWageTypeDto.Parse(w))
                              .ToList();
        }
    }
}
