/*
 * Collects explanation entries for a calculation in the order they are added.
 */
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Explanation
{
    public class CalculationExplanationDto
    {
        private readonly IList<CalculationExplanationEntryDto> entries = new List<CalculationExplanationEntryDto>();

        public CalculationExplanationDto()
        {
        }

        public void AddEntry(CalculationExplanationEntryDto entry)
        {
            entries.Add(entry);
        }

        /// <summary>
        /// Each read returns a copy, so callers can add entries only through AddEntry.
        /// </summary>
        public IEnumerable<CalculationExplanationEntryDto> Entries => entries.ToList();
    }
}
