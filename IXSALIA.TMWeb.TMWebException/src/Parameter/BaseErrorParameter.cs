/*
 * Abstract base for error parameters: its only constructor is protected, so every subclass must
 * supply a ParameterType, which can then no longer change.
 */
namespace IXSALIA.TMWeb.TMWebException.Parameter
{
    public abstract class BaseErrorParameter
    {
        public ErrorParameterType ParameterType { get; private set; }

        protected BaseErrorParameter(ErrorParameterType parameterType)
		{
            ParameterType = parameterType;
		}
    }
}
