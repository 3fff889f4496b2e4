using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.ObjectManipulability
{
	/// <summary>
	/// A reason why an object must not be edited or removed; a module's own reason derives from it with its reason type.
	/// </summary>
	[DataContract]
	public class ManipulabilityReasonBindingModel
	{
		public ManipulabilityReasonBindingModel(ManipulabilityReasonDto reason) : this(reason.ManipulabilityReasonType)
		{
		}

		protected ManipulabilityReasonBindingModel(ManipulabilityReasonType type)
		{
			Type = type;
		}

		[DataMember(Name = nameof(Type))]
		public ManipulabilityReasonType Type { get; set; }
	}
}
