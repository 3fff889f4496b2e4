using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// Wraps a single result value into an object.
	/// </summary>
	[DataContract]
	public class ResultBindingModel<T>
	{
		public ResultBindingModel()
		{
		}

		public ResultBindingModel(T result)
		{
			Result = result;
		}

		[DataMember(Name = nameof(Result))]
		public T Result { get; set; }
	}
}
