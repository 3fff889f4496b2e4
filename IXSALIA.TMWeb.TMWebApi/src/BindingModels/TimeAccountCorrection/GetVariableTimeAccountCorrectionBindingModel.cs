/*
 * Carries one variable correction of a staff's time account at a working day to the client. It is
 * copied from the DTO, with staff and working day wrapped in binding models.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeAccountCorrection
{
	/// <summary>
	/// Hours credited to or taken from the time account of a staff at a working day.
	/// </summary>
	[DataContract]
	public class GetVariableTimeAccountCorrectionBindingModel
	{
		public GetVariableTimeAccountCorrectionBindingModel()
		{
		}

		/// <summary>
		/// The correction must not be null.
		/// </summary>
		public GetVariableTimeAccountCorrectionBindingModel(VariableTimeAccountCorrectionDto correction)
		{
			Id = correction.Id;
			Staff = new MinimumStaffBindingModel(correction.Staff);
			WorkingDay = new GetDateBindingModel(correction.WorkingDay);
			CreditedHours = correction.CreditedHours;
			Comment = correction.Comment;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Staff))]
		public MinimumStaffBindingModel Staff { get; set; }

		[DataMember(Name = nameof(WorkingDay))]
		public GetDateBindingModel WorkingDay { get; set; }

		/// <summary>
		/// A non-nullable TimeSpan, unlike the nullable credited times of the automatic
		/// corrections, so it always appears in the answer.
		/// </summary>
		[DataMember(Name = nameof(CreditedHours))]
		public TimeSpan CreditedHours { get; set; }

		[DataMember(Name = nameof(Comment))]
		public string Comment { get; set; }
	}
}
