/*
 * Generic answer model that serializes one key and its value as the members Key and Value.
 */
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	[DataContract]
	public class GetKeyValuePairBindingModel<TKey, TValue>
	{
		[DataMember(Name = nameof(Key))]
		public TKey Key { get; set; }

		[DataMember(Name = nameof(Value))]
		public TValue Value { get; set; }
	}
}
