/*
 * Holds one name as a read-only error parameter.
 */
namespace IXSALIA.TMWeb.TMWebException.Parameter {
	public class NameErrorParameter : BaseErrorParameter {
		public NameErrorParameter( string name ) : base( ErrorParameterType.Name ) {
			Name = name;
		}

		public string Name { get; }
	}
}
