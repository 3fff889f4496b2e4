using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware
{
    /// <summary>
    /// A Lexware wage type with whether any export definition captures it.
    /// </summary>
    public class DetailedLexwareWageTypeDto : LexwareWageTypeDto
    {
        public DetailedLexwareWageTypeDto()
        {
        }

        /// <summary>
        /// The monthly capturing definitions of the entity must be loaded.
        /// </summary>
        public DetailedLexwareWageTypeDto(LexwareWageTypeEntity entity)
        {
            ImportEntity(entity);
            IsAssignedToAnyExportDefinition = entity.MonthlyCapturingDefinitions?.Any() == true;
        }

        public bool IsAssignedToAnyExportDefinition { get; set; }
    }
}
