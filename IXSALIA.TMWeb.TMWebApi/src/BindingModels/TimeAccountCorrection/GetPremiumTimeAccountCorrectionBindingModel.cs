/*
 * Carries the time a premium credits to a staff's time account at a working day. The id and name
 * of the premium definition are flattened into two fields, and the model has no id of its own.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeAccountCorrection
{
	/// <summary>
	/// The time a premium credits to the time account of a staff at a working day.
	/// </summary>
	[DataContract]
	public class GetPremiumTimeAccountCorrectionBindingModel
	{
		public GetPremiumTimeAccountCorrectionBindingModel()
		{
		}

		public GetPremiumTimeAccountCorrectionBindingModel(PremiumTimeAccountCorrectionDto correction)
		{
			Staff = new MinimumStaffBindingModel(correction.Staff);
			WorkingDay = new GetDateBindingModel(correction.WorkingDay);
			Value = correction.Value;
			// Both fields become null when the DTO has no premium definition, so a client sees
			// such a correction with a null id and a null name.
			PremiumDefinitionId = correction.PremiumDefinition?.Id;
			PremiumDefinitionName = correction.PremiumDefinition?.Name;
		}

		[DataMember(Name = nameof(Staff))]
		public MinimumStaffBindingModel Staff { get; set; }

		[DataMember(Name = nameof(WorkingDay))]
		public GetDateBindingModel WorkingDay { get; set; }

		[DataMember(Name = nameof(Value))]
		public TimeSpan Value { get; set; }

		[DataMember(Name = nameof(PremiumDefinitionId))]
		public long? PremiumDefinitionId { get; set; }

		[DataMember(Name = nameof(PremiumDefinitionName))]
		public string PremiumDefinitionName { get; set; }
	}
}
