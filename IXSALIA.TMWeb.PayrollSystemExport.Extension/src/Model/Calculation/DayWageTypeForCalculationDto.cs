/*
 * Builds the calculation view of a day wage type from its stored calculation template, keeping the
 * wage type id and its components as a list.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation
{
    /// <summary>
    /// A wage type of kind Day with the components of its calculation, in stored order.
    /// </summary>
    public class DayWageTypeForCalculationDto
    {
        /// <summary>
        /// Leaves Id at 0 and Components null; Create fills both.
        /// </summary>
        public DayWageTypeForCalculationDto()
        {
        }

        public long Id { get; set; }
        public IEnumerable<WageTypeCalculationComponentForCalculationDto> Components { get; set; }

        /// <summary>
        /// Components are sorted by ascending Id, so ids 7, 3 and 5 come out as 3, 5, 7, and ToList
        /// materializes them once. A null component collection gives an empty list, so Components
        /// is never null after Create.
        /// </summary>
        public static DayWageTypeForCalculationDto Create<TCalculationComponentEntity>(long wageTypeId, CalculationEntity<TCalculationComponentEntity> calculationTemplate)
            where TCalculationComponentEntity : CalculationComponentEntity
        {
            CheckUtils.EnsureNotNull(calculationTemplate);

            return new DayWageTypeForCalculationDto
            {
                Id = wageTypeId,
                Components = calculationTemplate.CalculationComponents?
                                 .OrderBy(component => component.Id)
                                 .Select(component => new WageTypeCalculationComponentForCalculationDto(component))
                                 .ToList()
                             ?? new List<WageTypeCalculationComponentForCalculationDto>()
            };
        }
    }
}
