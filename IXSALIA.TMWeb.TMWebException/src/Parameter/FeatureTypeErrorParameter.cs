/*
 * Holds a feature type as a plain integer error parameter, set once in the constructor.
 */
namespace IXSALIA.TMWeb.TMWebException.Parameter {
	public class FeatureTypeErrorParameter : BaseErrorParameter {
		public FeatureTypeErrorParameter( int featureTypeAsInt ) : base( ErrorParameterType.FeatureType ) {
			FeatureType = featureTypeAsInt;
		}

		public int FeatureType { get; private set; }
	}
}
