/*
 * Reports that no activation key was found; it carries only its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Activation
{
    /// <summary>No activation key found.</summary>
    public class NoActivationKeyFoundException : TMWebBaseException
    {
        public NoActivationKeyFoundException()
            : base(ExceptionType.NoActivationKeyFound)
        {
        }
    }
}
