namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    /// <summary>
    /// Success is 1 and failures start at 100, so a check for values of 100 and above catches every
    /// failure. New failure reasons go after 101 in that range.
    /// </summary>
    public enum SendStaffInfoResultType
    {
        /// <summary>
        /// Message successfully sent to identified staff member.
        /// </summary>
        Successful = 1,

        /// <summary>
        /// Message failed because staff member could not be identified.
        /// </summary>
        StaffNotIdentified = 100,

        /// <summary>
        /// Message failed because there are no premium terminals assigned
        /// for a given dealer.
        /// </summary>
        NoPremiumTerminal = 101
    }
}
