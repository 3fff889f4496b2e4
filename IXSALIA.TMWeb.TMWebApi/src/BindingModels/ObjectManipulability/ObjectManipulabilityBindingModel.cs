/*
 * Answer model that tells whether an object may be edited or removed, with the reasons against it
 * and the warnings, copied from an ObjectManipulabilityDto.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.ObjectManipulability
{
	/// <summary>
	/// Whether an object may be edited or removed, the reasons against it and the warnings.
	/// </summary>
	[DataContract]
	public class ObjectManipulabilityBindingModel
	{
		public ObjectManipulabilityBindingModel()
		{
		}

		public ObjectManipulabilityBindingModel(ObjectManipulabilityDto objectManipulability)
		{
			IsManipulable = objectManipulability.IsManipulable;
			// Each reason becomes a base ManipulabilityReasonBindingModel that keeps only its
			// type; ToList builds both lists once, at construction.
			Reasons = objectManipulability.Reasons.Select(reason => new ManipulabilityReasonBindingModel(reason)).ToList();
			Warnings = objectManipulability.Warnings.ToList();
		}

		[DataMember(Name = nameof(IsManipulable))]
		public bool IsManipulable { get; set; }

		[DataMember(Name = nameof(Reasons))]
		public IEnumerable<ManipulabilityReasonBindingModel> Reasons { get; set; } = Enumerable.Empty<ManipulabilityReasonBindingModel>();

		[DataMember(Name = nameof(Warnings))]
		public IEnumerable<ManipulabilityWarningType> Warnings { get; set; } = Enumerable.Empty<ManipulabilityWarningType>();
	}
}
