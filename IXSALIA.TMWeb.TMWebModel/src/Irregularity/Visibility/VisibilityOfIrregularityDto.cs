/*
 * Visibility state of one irregularity, which is visible with an empty reason by default.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Visibility
{
    public class VisibilityOfIrregularityDto
    {
        public Boolean IsVisible { get; set; } = true;

        public String Reason { get; set; } = String.Empty;
        
        /// <summary>
        /// A null argument yields IsVisible true with an empty reason. Any non-null argument yields
        /// IsVisible false with its reason, or an empty reason if that is null.
        /// </summary>
        public static VisibilityOfIrregularityDto Parse(HiddenIrregularitiesForIrregularityReportDto hiddenIrregularitiesForStaff)
        {
            Boolean isHidden = hiddenIrregularitiesForStaff == null;

            return new VisibilityOfIrregularityDto
            {
                IsVisible = isHidden,
                Reason = hiddenIrregularitiesForStaff?.Reason ?? String.Empty
            };
        }
    }
}
