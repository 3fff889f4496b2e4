namespace IXSALIA.TMWeb.TMWebModel.Leave
{
    /// <summary>
    /// Defines how the basic leave entitlement of a staff member is calculated from age and
    /// seniority.
    /// </summary>
    public class LeaveEntitlementDefinitionDto
    {
        public long Id { get; set; }

        public int Number { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Days added to the basic leave entitlement of handicapped staff.
        /// </summary>
        public int SpecialEntitlementForDisability { get; set; }

        /// <summary>
        /// Full months of employment within a year that give the full basic leave entitlement (0 to 12).
        /// </summary>
        public int AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement { get; set; }

        public StaffSeniorityDueDateType StaffSeniorityDueDate { get; set; }

        public LeaveEntitlementMatrixDto Matrix { get; set; }
    }
}
