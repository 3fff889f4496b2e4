/*
 * Carries one manually set fixed balance for a working day to the client. It is copied from the
 * DTO, with staff and working day wrapped in their binding models.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeAccountCorrection
{
	/// <summary>
	/// A fixed balance set for a working day of a staff.
	/// </summary>
	[DataContract]
	public class GetFixedTimeAccountCorrectionBindingModel
	{
		public GetFixedTimeAccountCorrectionBindingModel()
		{
		}

		/// <summary>
		/// The correction must not be null.
		/// </summary>
		public GetFixedTimeAccountCorrectionBindingModel(FixedTimeAccountCorrectionDto correction)
		{
			Id = correction.Id;
			Staff = new MinimumStaffBindingModel(correction.Staff);
			WorkingDay = new GetDateBindingModel(correction.WorkingDay);
			FixedBalance = correction.FixedBalance;
			Comment = correction.Comment;
		}

		/// <summary>
		/// The wire name equals the property name, so renaming a property renames the field that
		/// clients read.
		/// </summary>
		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Staff))]
		public MinimumStaffBindingModel Staff { get; set; }

		[DataMember(Name = nameof(WorkingDay))]
		public GetDateBindingModel WorkingDay { get; set; }

		/// <summary>
		/// A plain TimeSpan, so the answer always holds a balance and never null.
		/// </summary>
		[DataMember(Name = nameof(FixedBalance))]
		public TimeSpan FixedBalance { get; set; }

		[DataMember(Name = nameof(Comment))]
		public string Comment { get; set; }
	}
}
