using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas
{
    /// <summary>
    /// A Lodas wage type with whether any export definition captures it.
    /// </summary>
    public class DetailedLodasWageTypeDto : LodasWageTypeDto
    {
        public DetailedLodasWageTypeDto()
        {
        }

        /// <summary>
        /// The monthly capturing definitions of the entity must be loaded.
        /// </summary>
        public DetailedLodasWageTypeDto(LodasWageTypeEntity entity)
        {
            ImportEntity(entity);
            IsAssignedToAnyExportDefinition = entity.MonthlyCapturingDefinitions?.Any() == true;
        }

        public bool IsAssignedToAnyExportDefinition { get; set; }
    }
}
