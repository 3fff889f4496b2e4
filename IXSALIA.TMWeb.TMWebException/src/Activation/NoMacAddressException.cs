namespace IXSALIA.TMWeb.TMWebException.Activation
{
    /// <summary>No mac address could be determined.</summary>
    public class NoMacAddressException : TMWebBaseException
    {
        /// <summary>
        /// Carries only its error type; the error type it uses is spelled differently from the
        /// class name.
        /// </summary>
        public NoMacAddressException()
            : base(ExceptionType.NoMacAdressException)
        {
        }
    }
}
