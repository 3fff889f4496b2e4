using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using System;

namespace IXSALIA.TMWeb.TMWebModel.Staff
{
	/// <summary>
	/// Represents the assignment between a <see cref="StaffDto"/> and a period.
	/// </summary>
	public class StaffAssignmentDto
	{
		/// <summary>
		/// Initializes new instance of <see cref="StaffAssignmentDto"/>.
		/// </summary>
		public StaffAssignmentDto()
		{
			// Without a frame given, the assignment spans the full range of dates.
			DateFrame = new DateFrame(DateTime.MinValue.ToItensoDate(), DateTime.MaxValue.ToItensoDate());
		}

		/// <summary>
		/// Initializes new instance of <see cref="StaffAssignmentDto"/>.
		/// </summary>
		/// <param name="dateFrame">Period to apply staff for.</param>
		public StaffAssignmentDto(IDateFrame dateFrame)
		{
			// Stores the frame as given; a null frame is not rejected.
			DateFrame = dateFrame;
		}

		/// <summary>
		/// Gets or sets <see cref="StaffDto"/> to apply assignment for.
		/// </summary>
		public StaffDto StaffDto { get; set; }

		/// <summary>
		/// Gets or sets period to apply staff for.
		/// </summary>
		public IDateFrame DateFrame { get; set; }
	}
}
