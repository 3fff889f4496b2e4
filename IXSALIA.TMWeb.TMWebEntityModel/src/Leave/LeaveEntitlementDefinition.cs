using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebEntityModel.Leave
{
    /// <summary>
    /// How the basic leave entitlement follows from a staff member's age and seniority. The matrix
    /// is kept as one entry per age and seniority bound.
    /// </summary>
    public class LeaveEntitlementDefinition
    {
        public LeaveEntitlementDefinition()
        {
            MatrixEntries = new List<LeaveEntitlementDefinitionMatrixEntry>();
        }

        public LeaveEntitlementDefinition(LeaveEntitlementDefinitionDto dto)
            : this()
        {
            ImportDto(dto);
        }

        public long Id { get; set; }

        public int Number { get; set; }

        [MaxLength(ValidationLengths.NormalInput)]
        public string Name { get; set; }

        public int SpecialEntitlementForDisability { get; set; }

        public int AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement { get; set; }

        public StaffSeniorityDueDateType StaffSeniorityDueDate { get; set; }

        public virtual IList<LeaveEntitlementDefinitionMatrixEntry> MatrixEntries { get; set; }

        public virtual IList<Staff> AssignedStaff { get; set; }

        /// <summary>
        /// The matrix is built from the given entries, or from the definition's own when none are
        /// given. The dto has no member for whether staff use the definition, so isUsed is not
        /// passed on.
        /// </summary>
        public LeaveEntitlementDefinitionDto ToDto(IEnumerable<LeaveEntitlementDefinitionMatrixEntry> matrixEntries, bool isUsed)
        {
            return new LeaveEntitlementDefinitionDto
            {
                Id = Id,
                Number = Number,
                Name = Name,
                SpecialEntitlementForDisability = SpecialEntitlementForDisability,
                AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement = AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement,
                StaffSeniorityDueDate = StaffSeniorityDueDate,
                Matrix = ToMatrixDto((matrixEntries ?? MatrixEntries ?? Enumerable.Empty<LeaveEntitlementDefinitionMatrixEntry>()).ToList())
            };
        }

        /// <summary>
        /// Takes every value but the Id; the matrix is added as new entries, so existing entries
        /// have to be removed before.
        /// </summary>
        public void ImportDto(LeaveEntitlementDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Number = dto.Number;
            Name = dto.Name;
            SpecialEntitlementForDisability = dto.SpecialEntitlementForDisability;
            AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement = dto.AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement;
            StaffSeniorityDueDate = dto.StaffSeniorityDueDate;

            if (dto.Matrix == null)
            {
                return;
            }

            if (MatrixEntries == null)
            {
                MatrixEntries = new List<LeaveEntitlementDefinitionMatrixEntry>();
            }

            for (int ageIndex = 0; ageIndex < dto.Matrix.AgeOfStaff.Count; ageIndex++)
            {
                for (int seniorityIndex = 0; seniorityIndex < dto.Matrix.SenioritiesOfStaff.Count; seniorityIndex++)
                {
                    MatrixEntries.Add(new LeaveEntitlementDefinitionMatrixEntry
                    {
                        Definition = this,
                        AgeOfStaff = dto.Matrix.AgeOfStaff[ageIndex],
                        SeniorityOfStaff = dto.Matrix.SenioritiesOfStaff[seniorityIndex],
                        Entitlement = dto.Matrix.Entitlements[ageIndex][seniorityIndex]
                    });
                }
            }
        }

        /// <summary>
        /// Rows are the ages, columns the seniorities, both ascending; a pair without an entry
        /// gives no entitlement.
        /// </summary>
        private static LeaveEntitlementMatrixDto ToMatrixDto(IList<LeaveEntitlementDefinitionMatrixEntry> entries)
        {
            var ages = entries.Select(entry => entry.AgeOfStaff).Distinct().OrderBy(age => age).ToList();
            var seniorities = entries.Select(entry => entry.SeniorityOfStaff).Distinct().OrderBy(seniority => seniority).ToList();

            return new LeaveEntitlementMatrixDto
            {
                AgeOfStaff = ages,
                SenioritiesOfStaff = seniorities,
                Entitlements = ages.Select(age => (IList<int>)seniorities
                                       .Select(seniority => entries.FirstOrDefault(entry => entry.AgeOfStaff == age && entry.SeniorityOfStaff == seniority)?.Entitlement ?? 0)
                                       .ToList())
                                   .ToList()
            };
        }
    }
}
