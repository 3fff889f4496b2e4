using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// Wraps a single value of a request body into an object; resources the value names are checked like the body itself.
	/// </summary>
	[DataContract]
	public class ValueBindingModel<T>
	{
		[AccessResource]
		[DataMember(Name = nameof(Value))]
		public T Value { get; set; }
	}
}
