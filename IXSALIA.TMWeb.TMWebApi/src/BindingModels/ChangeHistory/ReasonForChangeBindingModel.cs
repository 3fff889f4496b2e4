/*
 * Carries the free-text reason of a change history entry as an object with the single member
 * Reason.
 */
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory
{
	/// <summary>
	/// Why a change was made.
	/// </summary>
	[DataContract]
	public class ReasonForChangeBindingModel
	{
		public ReasonForChangeBindingModel()
		{
		}

		public ReasonForChangeBindingModel(string reason)
		{
			Reason = reason;
		}

		[DataMember(Name = nameof(Reason))]
		public string Reason { get; set; }
	}
}
