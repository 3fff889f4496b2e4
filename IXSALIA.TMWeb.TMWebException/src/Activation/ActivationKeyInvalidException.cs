/*
 * Reports an invalid activation key; it carries only its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Activation
{
    /// <summary>Activation key is invalid.</summary>
    public class ActivationKeyInvalidException : TMWebBaseException
    {
        public ActivationKeyInvalidException()
            : base(ExceptionType.ActivationKeyInvalid)
        {
        }
    }
}
