using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// Wraps a value of a request body that may be left out (null) into an object, so a missing value can be told from a
	/// missing body.
	/// </summary>
	[DataContract]
	public class OptionalValueBindingModel<T>
	{
		[DataMember(Name = nameof(Value))]
		public T Value { get; set; }
	}
}
