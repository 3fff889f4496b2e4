/*
 * Carries one automatic variable correction to the client. The constructor copies the DTO's values
 * one to one and wraps staff and working day in binding models, and the data members serialize
 * under the property names.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeAccountCorrection
{
	/// <summary>
	/// The variable correction the contract of a staff makes automatically at a working day.
	/// </summary>
	[DataContract]
	public class GetAutoVariableTimeAccountCorrectionBindingModel
	{
		public GetAutoVariableTimeAccountCorrectionBindingModel()
		{
		}

		/// <summary>
		/// A null correction throws a NullReferenceException on the first line. Both balance bounds
		/// are nullable and stay null when the DTO has none, so a client sees an absent bound as
		/// null.
		/// </summary>
		public GetAutoVariableTimeAccountCorrectionBindingModel(AutoVariableTimeAccountCorrectionDto correction)
		{
			Id = correction.Id;
			Staff = new MinimumStaffBindingModel(correction.Staff);
			WorkingDay = new GetDateBindingModel(correction.WorkingDay);
			CreditedTimes = correction.CreditedTimes;
			DefinitionValue = correction.DefinitionValue;
			UpperBalanceBound = correction.UpperBalanceBound;
			LowerBalanceBound = correction.LowerBalanceBound;
			Comment = correction.Comment;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Staff))]
		public MinimumStaffBindingModel Staff { get; set; }

		[DataMember(Name = nameof(WorkingDay))]
		public GetDateBindingModel WorkingDay { get; set; }

		[DataMember(Name = nameof(CreditedTimes))]
		public TimeSpan? CreditedTimes { get; set; }

		/// <summary>
		/// Not nullable, unlike the credited times and the bounds, so it always appears in the
		/// answer.
		/// </summary>
		[DataMember(Name = nameof(DefinitionValue))]
		public TimeSpan DefinitionValue { get; set; }

		[DataMember(Name = nameof(UpperBalanceBound))]
		public TimeSpan? UpperBalanceBound { get; set; }

		[DataMember(Name = nameof(LowerBalanceBound))]
		public TimeSpan? LowerBalanceBound { get; set; }

		[DataMember(Name = nameof(Comment))]
		public string Comment { get; set; }
	}
}
