namespace IXSALIA.Plus7.Model.Dto.TimeBooking
{
    /// <summary>
    /// Identifies a transponder by its type and UID bytes.
    /// </summary>
    public class UidDto
    {
        public Plus7TransponderType TransponderType { get; set; }

        /// <summary>
        /// The ASCII-encoded hex string of the bytes of the transponder's UID.
        /// </summary>
        public string Bytes { get; set; }
    }
}
