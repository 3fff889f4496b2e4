using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory
{
	/// <summary>
	/// A value a change set: the new value and, for an edit, the old one.
	/// </summary>
	[DataContract]
	public class ChangeBindingModel<T>
	{
		public ChangeBindingModel()
		{
		}

		public ChangeBindingModel(T newValue)
		{
			NewValue = newValue;
		}

		public ChangeBindingModel(T newValue, T oldValue)
		{
			NewValue = newValue;
			OldValue = oldValue;
		}

		[DataMember(Name = nameof(NewValue))]
		public T NewValue { get; set; }

		[DataMember(Name = nameof(OldValue))]
		public T OldValue { get; set; }
	}
}
