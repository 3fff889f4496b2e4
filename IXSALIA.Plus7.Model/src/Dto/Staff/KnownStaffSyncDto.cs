namespace IXSALIA.Plus7.Model.Dto.Staff
{
    /// <summary>
    /// Do not change type simple data type of one of its members because most sync implementations are unable to handle the enum type definition correctly.
    /// </summary>
    public class KnownStaffSyncDto
    {
        /// <summary>
        /// Id and StaffNumber are separate values and should not be swapped.
        /// </summary>
        public long Id { get; set; }
        public long StaffNumber { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        /// <summary>
        /// Either token may be null for a staff member with no badge of that kind.
        /// </summary>
        public long? RfidIdentificationToken { get; set; }
        public string NfcIdentificationToken { get; set; }
    }
}
