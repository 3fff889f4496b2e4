using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebApi.Features
{
	/// <summary>
	/// A feature the user may use and the resources it may be used on.
	/// </summary>
	[DataContract]
	public class MinimumFeatureBindingModel
	{
		public MinimumFeatureBindingModel()
		{
		}

		public MinimumFeatureBindingModel(FeatureTypeWebApi featureType, IEnumerable<StaffAccessRightDto> accessRights)
		{
			FeatureType = featureType;
			AccessableResources = new AccessableResourcesBindingModel(accessRights);
		}

		[DataMember(Name = nameof(FeatureType))]
		public FeatureTypeWebApi FeatureType { get; set; }

		[DataMember(Name = nameof(AccessableResources))]
		public AccessableResourcesBindingModel AccessableResources { get; set; }
	}
}
