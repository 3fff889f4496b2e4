/*
 * Pairs a number with a name as an error parameter; both are set only in the constructor.
 */
namespace IXSALIA.TMWeb.TMWebException.Parameter {
	public class NumberAndNameErrorParameter : BaseErrorParameter {
		public NumberAndNameErrorParameter( long number, string name ) : base ( ErrorParameterType.NumberAndName ) {
			Number = number;
			Name = name;
		}

		public long Number { get; private set; }
		public string Name { get; private set; }
	}
}
