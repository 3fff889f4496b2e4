/*
 * Groups the irregularities of one type for a report, together with their visibility. The type is
 * fixed at construction, while the list and the visibility can be replaced.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Visibility;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity
{
    /// <summary>
    /// The irregularities of one type within a report, together with their visibility.
    /// </summary>
    public class IrregularityReportCategoryDto<IrregularityDtoT> where IrregularityDtoT : IrregularityOfIrregularityReportDto
    {
        public IrregularityReportCategoryDto(IrregularityType type)
        {
            Type = type;
        }

        public IrregularityType Type { get; }

        /// <summary>
        /// Starts empty rather than null, so callers can enumerate it without assigning it first.
        /// </summary>
        public IEnumerable<IrregularityDtoT> Irregularities { get; set; } = Enumerable.Empty<IrregularityDtoT>();

        public VisibilityOfIrregularityDto Visibility { get; set; } = new VisibilityOfIrregularityDto();
    }
}
