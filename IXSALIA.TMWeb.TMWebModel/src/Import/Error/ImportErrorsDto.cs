/*
 * Collects import errors of eight kinds, each in its own private list, plus a count of time
 * bookings whose staff is unknown. Each collection property hands out a fresh copy on get and
 * replaces the list's contents on set, so changing a returned sequence never reaches the stored
 * list. Import merges another instance into this one by appending its lists and adding its count,
 * so results from several import runs can pile up in one object. AreAnyErrorsAvailable then
 * reports whether anything at all was collected.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    [Serializable]
    public class ImportErrorsDto
    {
        /// <summary>
        /// The lists are readonly and created at construction, so each instance owns its eight
        /// lists for its whole life. Setters and Import change only their contents, never the
        /// references.
        /// </summary>
        readonly IList<NonImportableStaffDto> nonImportableStaff = new List<NonImportableStaffDto>();
        readonly IList<StaffWithNonImportableTimeBookingsDto> staffWithNonImportableTimeBookings = new List<StaffWithNonImportableTimeBookingsDto>();
        readonly IList<NonImportableWeeklyWorkScheduleDto> nonImportableWeeklyWorkSchedules = new List<NonImportableWeeklyWorkScheduleDto>();
        readonly IList<NonImportableDailyWorkScheduleDto> nonImportableDailyWorkSchedules = new List<NonImportableDailyWorkScheduleDto>();
        readonly IList<NonImportableContractDto> nonImportableContracts = new List<NonImportableContractDto>();
        readonly IList<NonImportableContractAssignmentDto> nonImportableContractAssignments = new List<NonImportableContractAssignmentDto>();
        readonly IList<NonImportableStaffLeaveInformationDto> nonImportableStaffLeaveInformation = new List<NonImportableStaffLeaveInformationDto>();
        readonly IList<NonImportableFixedTimeAccountCorrectionDto> nonImportableFixedTimeAccountCorrection = new List<NonImportableFixedTimeAccountCorrectionDto>();

        // ----------------------------------------------------------------------
        public ImportErrorsDto()
        {
        }

        // ----------------------------------------------------------------------
        public IEnumerable<NonImportableStaffDto> NonImportableStaff
        {
            get
            {
                // ToList builds a new list on every get, so a caller that adds to or clears the
                // result leaves this object unchanged. The items themselves are the same
                // references, not copies.
                return nonImportableStaff.ToList();
            }
            set
            {
                // Clear runs before AddRange, so assigning a sequence replaces the stored contents
                // instead of appending to them. Assigning an empty sequence empties the list.
                nonImportableStaff.Clear();
                IListUtils.AddRange(nonImportableStaff, value);
            }
        }

        // ----------------------------------------------------------------------
        public IEnumerable<StaffWithNonImportableTimeBookingsDto> StaffWithNonImportableTimeBookings
        {
            get
            {
                return staffWithNonImportableTimeBookings.ToList();
            }
            set
            {
                // Uses the same pattern as NonImportableStaff: copy on get, replace on set.
                staffWithNonImportableTimeBookings.Clear();
                IListUtils.AddRange(staffWithNonImportableTimeBookings, value);
            }
        }

        // ----------------------------------------------------------------------
        public int AmountOfNonImportableTimeBookingsOfUnknownStaff { get; set; }

        // ----------------------------------------------------------------------
        public IEnumerable<NonImportableWeeklyWorkScheduleDto> NonImportableWeeklyWorkSchedules
        {
            get
            {
                return nonImportableWeeklyWorkSchedules.ToList();
            }
            set
            {
                nonImportableWeeklyWorkSchedules.Clear();
                IListUtils.AddRange(nonImportableWeeklyWorkSchedules, value);
            }
        }

        // ----------------------------------------------------------------------
        public IEnumerable<NonImportableDailyWorkScheduleDto> NonImportableDailyWorkSchedules
        {
            get
            {
                return nonImportableDailyWorkSchedules.ToList();
            }
            set
            {
                nonImportableDailyWorkSchedules.Clear();
                IListUtils.AddRange(nonImportableDailyWorkSchedules, value);
            }
        }

        // ----------------------------------------------------------------------
        public IEnumerable<NonImportableContractDto> NonImportableContracts
        {
            get
            {
                return nonImportableContracts.ToList();
            }
            set
            {
                nonImportableContracts.Clear();
                IListUtils.AddRange(nonImportableContracts, value);
            }
        }

        // ----------------------------------------------------------------------
        public IEnumerable<NonImportableContractAssignmentDto> NonImportableContractAssignments
        {
            get
            {
                return nonImportableContractAssignments.ToList();
            }
            set
            {
                nonImportableContractAssignments.Clear();
                IListUtils.AddRange(nonImportableContractAssignments, value);
            }
        }

        // ----------------------------------------------------------------------
        public IEnumerable<NonImportableStaffLeaveInformationDto> NonImportableStaffLeaveInformation
        {
            get
            {
                return nonImportableStaffLeaveInformation.ToList();
            }
            set
            {
                nonImportableStaffLeaveInformation.Clear();
                IListUtils.AddRange(nonImportableStaffLeaveInformation, value);
            }
        }

        // ----------------------------------------------------------------------
        public IEnumerable<NonImportableFixedTimeAccountCorrectionDto> NonImportableFixedTimeAccountCorrections
        {
            get
            {
                return nonImportableFixedTimeAccountCorrection.ToList();
            }
            set
            {
                nonImportableFixedTimeAccountCorrection.Clear();
                IListUtils.AddRange(nonImportableFixedTimeAccountCorrection, value);
            }
        }

        // ----------------------------------------------------------------------
        public void Import(ImportErrorsDto errors)
        {
            // The null check on the argument comes before any list or the count is touched.
            CheckUtils.EnsureNotNull(errors);
            // Each source property returns a copy, so Import reads snapshots. Merging an instance
            // into itself therefore appends a copy of each list rather than walking a list while
            // it grows. Duplicates are kept: 2 stored staff errors plus 3 incoming ones give 5.
            IListUtils.AddRange(nonImportableStaff, errors.NonImportableStaff);
            IListUtils.AddRange(staffWithNonImportableTimeBookings, errors.StaffWithNonImportableTimeBookings);
            // The unknown-staff count is summed, not replaced. For example, 4 here plus 3 in
            // errors gives 7.
            AmountOfNonImportableTimeBookingsOfUnknownStaff += errors.AmountOfNonImportableTimeBookingsOfUnknownStaff;
            IListUtils.AddRange(nonImportableWeeklyWorkSchedules, errors.NonImportableWeeklyWorkSchedules);
            IListUtils.AddRange(nonImportableDailyWorkSchedules, errors.NonImportableDailyWorkSchedules);
            IListUtils.AddRange(nonImportableContracts, errors.NonImportableContracts);
            IListUtils.AddRange(nonImportableContractAssignments, errors.NonImportableContractAssignments);
            IListUtils.AddRange(nonImportableStaffLeaveInformation, errors.NonImportableStaffLeaveInformation);
            IListUtils.AddRange(nonImportableFixedTimeAccountCorrection, errors.NonImportableFixedTimeAccountCorrections);
        }

        // ----------------------------------------------------------------------
        public bool AreAnyErrorsAvailable()
        {
            // The result is true as soon as one collection has an item or the unknown-staff count
            // is above zero, and || stops at the first hit. The parentheses group the two
            // time-booking checks. For example, all lists empty with a count of 1 gives true,
            // while all lists empty with a count of 0 or less gives false.
            return NonImportableStaff?.Any() == true ||
                (StaffWithNonImportableTimeBookings?.Any() == true ||
                AmountOfNonImportableTimeBookingsOfUnknownStaff > 0) ||
                NonImportableWeeklyWorkSchedules?.Any() == true ||
                NonImportableDailyWorkSchedules?.Any() == true ||
                NonImportableContracts?.Any() == true ||
                NonImportableContractAssignments?.Any() == true ||
                NonImportableStaffLeaveInformation?.Any() == true ||
                NonImportableFixedTimeAccountCorrections?.Any() == true;
        }
    }
}
