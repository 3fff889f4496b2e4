/*
 * Reports that the user may not use a feature. The feature type is kept as a plain integer and
 * returned through Parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Authorization
{
    using IXSALIA.TMWeb.TMWebException.Parameter;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>   An exception indicating that the user cannot use a certain feature.
    /// </summary>
    public class UserCannotUseFeatureException : TMWebBaseException
    {
        /// <summary>
        /// Kept as an int, so the feature type is handed on unchanged as a number.
        /// </summary>
        private readonly int featureTypeAsInt;
        public UserCannotUseFeatureException(int featureTypeAsInt)
            : base(ExceptionType.UserCannotUseFeatureException)
        {
            this.featureTypeAsInt = featureTypeAsInt;
        }

        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                // Each read returns a new list holding exactly one feature-type parameter.
                return (new BaseErrorParameter[] { new FeatureTypeErrorParameter(featureTypeAsInt) }).ToList();
            }
        }
    }
}
