using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug
{
    /// <summary>
    /// A Dalug wage type with whether any export definition captures it.
    /// </summary>
    public class DetailedDalugWageTypeDto : DalugWageTypeDto
    {
        public DetailedDalugWageTypeDto()
        {
        }

        /// <summary>
        /// The monthly capturing definitions of the entity must be loaded.
        /// </summary>
        public DetailedDalugWageTypeDto(DalugWageTypeEntity entity)
        {
            ImportEntity(entity);
            IsAssignedToAnyExportDefinition = entity.MonthlyCapturingDefinitions?.Any() == true;
        }

        public bool IsAssignedToAnyExportDefinition { get; set; }
    }
}
