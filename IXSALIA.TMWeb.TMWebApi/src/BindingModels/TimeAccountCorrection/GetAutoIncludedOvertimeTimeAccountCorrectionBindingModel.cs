/*
 * Carries one automatic included-overtime correction to the client. The constructor copies the id,
 * credited times and comment from the DTO and wraps its staff and working day in binding models.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeAccountCorrection
{
	/// <summary>
	/// The overtime the contract of a staff includes (takes from the time account) at a working day.
	/// </summary>
	[DataContract]
	public class GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel
	{
		public GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel()
		{
		}

		/// <summary>
		/// The correction must not be null. Unlike the automatic fixed and variable corrections,
		/// this one copies no definition value and no bounds.
		/// </summary>
		public GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel(AutoIncludedOvertimeTimeAccountCorrectionDto correction)
		{
			Id = correction.Id;
			Staff = new MinimumStaffBindingModel(correction.Staff);
			WorkingDay = new GetDateBindingModel(correction.WorkingDay);
			CreditedTimes = correction.CreditedTimes;
			Comment = correction.Comment;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Staff))]
		public MinimumStaffBindingModel Staff { get; set; }

		[DataMember(Name = nameof(WorkingDay))]
		public GetDateBindingModel WorkingDay { get; set; }

		/// <summary>
		/// Null when the DTO has no credited times; the value is passed on unchanged.
		/// </summary>
		[DataMember(Name = nameof(CreditedTimes))]
		public TimeSpan? CreditedTimes { get; set; }

		[DataMember(Name = nameof(Comment))]
		public string Comment { get; set; }
	}
}
