/*
 * Pairs an id with a name as an error parameter, both fixed at construction.
 */
namespace IXSALIA.TMWeb.TMWebException.Parameter {
	public class IdAndNameErrorParameter : BaseErrorParameter {
		public IdAndNameErrorParameter( long id, string name ) : base( ErrorParameterType.IdAndName ) {
			Id = id;
			Name = name;
		}

		public long Id { get; private set; }
		public string Name { get; private set; }
	}
}
