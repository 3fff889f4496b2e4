/*
 * Collects weekly work schedules and contracts that were only partly imported, each in its own
 * private list. As in the error collection, the getters return copies and the setters replace the
 * contents. Import appends another instance's lists to this one's, so several runs can be
 * combined. IsAnythingPartiallyConvertibleAvailable then reports whether either list has entries.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Import.PartialImport
{
    [Serializable]
    public class PartialImportDto
    {
        /// <summary>
        /// Both lists are readonly and created at construction, so the references never change and
        /// only their contents are replaced or extended.
        /// </summary>
        readonly IList<PartiallyImportedWeeklyWorkScheduleDto> partiallyImportedWeeklyWorkSchedules = new List<PartiallyImportedWeeklyWorkScheduleDto>();
        readonly IList<PartiallyImportedContractDto> partiallyImportedContracts = new List<PartiallyImportedContractDto>();

        // ----------------------------------------------------------------------
        public PartialImportDto()
        {
        }

        // ----------------------------------------------------------------------
        public IEnumerable<PartiallyImportedWeeklyWorkScheduleDto> PartiallyImportedWeeklyWorkSchedules
        {
            get
            {
                // ToList returns a new list on each call, so callers can't add to or remove from
                // the stored list through the result.
                return partiallyImportedWeeklyWorkSchedules.ToList();
            }
            set
            {
                // Clearing before AddRange makes assignment a full replacement. Assigning an empty
                // sequence leaves the list empty.
                partiallyImportedWeeklyWorkSchedules.Clear();
                IListUtils.AddRange(partiallyImportedWeeklyWorkSchedules, value);
            }
        }

        // ----------------------------------------------------------------------
        public IEnumerable<PartiallyImportedContractDto> PartiallyImportedContracts
        {
            get
            {
                return partiallyImportedContracts.ToList();
            }
            set
            {
                partiallyImportedContracts.Clear();
                IListUtils.AddRange(partiallyImportedContracts, value);
            }
        }

        // ----------------------------------------------------------------------
        public void Import(PartialImportDto dto)
        {
            // The null check runs before either list is extended.
            CheckUtils.EnsureNotNull(dto);
            // The source getters return copies, so merging an instance into itself doubles each
            // list without iterating a list while it changes. For example, 2 schedules become 4,
            // with duplicates kept.
            IListUtils.AddRange(partiallyImportedWeeklyWorkSchedules, dto.PartiallyImportedWeeklyWorkSchedules);
            IListUtils.AddRange(partiallyImportedContracts, dto.PartiallyImportedContracts);
        }

        // ----------------------------------------------------------------------
        public bool IsAnythingPartiallyConvertibleAvailable()
        {
            // Each getter builds a copy just for Any. The result is true when either list has at
            // least one entry and false when both are empty.
            return PartiallyImportedWeeklyWorkSchedules.Any() || PartiallyImportedContracts.Any();
        }
    }
}
